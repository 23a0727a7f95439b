/*
 * Builds GET requests for items under a fixed Amazon S3 virtual-hosted base address;
 * FileDownloader uses it when its codification is S3.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using UnityEngine.Networking;

public class S3Connector : MonoBehaviour
{
    public static string AWS_ACCESS_KEY_ID = "YOUR_AWS_ACCESS_KEY_ID";
    public static string AWS_SECRET_ACCESS_KEY = "YOUR_AWS_SECRET_ACCESS_KEY";
    public static string BUCKET = "example-bucket.s3.dualstack.us-east-1";
    /// <summary>
    /// Composed once at static initialization, so changing BUCKET later doesn't change this base or
    /// AWS_S3_URL.
    /// </summary>
    public static string AWS_S3_URL_BASE_VIRTUAL_HOSTED = "https://" + BUCKET + ".amazonaws.com/";
    public static string AWS_S3_URL = AWS_S3_URL_BASE_VIRTUAL_HOSTED;
 
    public static void SendAmasonS3Request(string itemName, out UnityWebRequest downloader)
    {
        // itemName is appended as is, so a bundle url must be a key relative to the bucket root.
        string completeUrl = AWS_S3_URL + itemName;
        
        //return all the stuff in the download
        downloader = UnityWebRequest.Get(completeUrl);
        return;
        

    }
}
