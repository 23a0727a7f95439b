/*
 * Shares a screenshot with text through an Android send intent. ShareScreenshotWithText removes
 * any previous screenshot at a fixed path, asks InGameScreenshot to write a new one, then polls
 * until the file exists before calling Share. Share passes an empty url to ShareAndroid, so the
 * file branch runs. That branch turns the file into a content URI through the support-library
 * FileProvider, grants read permission, and starts the activity either directly or through a
 * chooser.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public partial class NativeShare : MonoBehaviour
{
	private const string ScreenshotName = "screenshot.png";

	public void ShareScreenshotWithText(string text, bool arMode)
	{
		// Resolves to persistentDataPath plus "/screenshot.png".
		string screenShotPath = GetSaveFolderRoot() + ScreenshotName;
		// Without this delete the poll in delayedShare would find the old file at once and share
		// the previous image.
		if(File.Exists(screenShotPath))
		{
			File.Delete(screenShotPath);
		}
		InGameScreenshot.Instance.TakeScreenshot(screenShotPath, arMode);
		StartCoroutine(delayedShare(screenShotPath, text));
	}
	IEnumerator delayedShare(string screenShotPath, string text)
	{
		// Only existence is checked, every 0.05 s; one further 0.05 s pause follows before
		// sharing.
		while(!File.Exists(screenShotPath))
		{
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(0.05f);

		Share(text, screenShotPath, string.Empty, string.Empty);
	}

	/// <summary>
	/// Uses the text/html type and no chooser; an empty url makes ShareAndroid attach imagePath.
	/// </summary>
	public void Share(string shareText, string imagePath, string url, string subject = "")
    {
		string[] filePaths = { imagePath };
        ShareAndroid(shareText, filePaths, url, subject, "text/html");
    }

    /// <summary>
    /// Each Java object returned by the intent setters is wrapped in a using block only so its
    /// local reference is disposed; the calls themselves modify intentObject.
    /// </summary>
    public static void ShareAndroid(string body, string[] filePaths = null, string url = null, string subject = "", string mimeType = "text/html", bool chooser = false, string chooserText = "Select sharing app")
    {
        using(var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(var unityActivity = player.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using(var intentClass = new AndroidJavaClass("android.content.Intent"))
                using(var intentObject = new AndroidJavaObject("android.content.Intent"))
                {
                    using(var actionSend = intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND")))
                    {
                    }
                    using(var typeObject = intentObject.Call<AndroidJavaObject>("setType", mimeType))
                    {
                    }
                    using(var subjectObject = intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject))
                    {
                    }
                    using(var extraObject = intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body))
                    {
                    }

                    // A non-empty url takes precedence: it is parsed into a Uri and attached as
                    // the stream, and filePaths is then ignored.
                    if (!string.IsNullOrEmpty(url))
                    {
                        using (var uriClass = new AndroidJavaClass("android.net.Uri"))
                        using (var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", url))
                            using (var extraStreamObject = intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject))
                            {
                            }
                    }
                    else if (filePaths != null)
                    {
                        // Only filePaths[0] is attached, even when more paths are passed.
                        using (var FPC = new AndroidJavaClass("android.support.v4.content.FileProvider"))
                        {
                            using(var uriContext = unityActivity.Call<AndroidJavaObject>("getApplicationContext"))
                            {
                                using(var uriClass = new AndroidJavaClass("android.net.Uri"))
                                using(var uriObject = new AndroidJavaObject("java.util.ArrayList") )
                                {
                                    var package_name = uriContext.Call<string>("getPackageName");
                                    // The authority is the app's package name plus ".provider",
                                    // and it must match a FileProvider declared for the app for
                                    // getUriForFile to succeed.
                                    string provider_name = package_name + ".provider";

                                    var fileObject_new = new AndroidJavaObject("java.io.File", filePaths[0]);
                                    var contentUriObject = FPC.CallStatic<AndroidJavaObject>("getUriForFile", uriContext, provider_name, fileObject_new);
                                    // The flag lets the receiving app read the content URI without
                                    // access to the app's private storage.
                                    int FLAG_GRANT_READ_URI_PERMISSION = intentObject.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");
                                    intentObject.Call<AndroidJavaObject>("addFlags", FLAG_GRANT_READ_URI_PERMISSION);
                                    using (var extraStreamObject = intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), contentUriObject))
                                    {
                                    }
                                }
                            }
                        }
                    }

                    // With chooser set, the system picker is shown with chooserText as its title;
                    // otherwise the intent is started as is.
                    if (chooser)
                    {
                        var chooserIntent = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, chooserText);
                        unityActivity.Call("startActivity", chooserIntent);
                    }
                    else
                        unityActivity.Call("startActivity", intentObject);
                }
            }
        }
    }
    /// <summary>
    /// The trailing slash lets a file name be appended directly, as ShareScreenshotWithText does.
    /// </summary>
    public string GetSaveFolderRoot()
    {
        string path = string.Empty;
        path = string.Format("{0}{1}", Application.persistentDataPath, "/");
        return path;
    }
}
