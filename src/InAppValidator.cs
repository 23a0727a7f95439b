/*
 * Checks store purchases in two stages. GetReceipt unpacks the Unity IAP receipt wrapper into the
 * store payload, split into JSON and signature on Android. LocalValidation checks signatures on
 * the device with CrossPlatformValidator. ServerValidationiOS and ServerValidationAndroid build a
 * JSON body and start the SendValidationRequest coroutine. That coroutine POSTs the body, polls
 * until it is done or times out, and reports one ValidationResponses value plus a message through
 * the callback. In the editor, both validation stages report success without checking anything.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using HSMiniJSON;


public class InAppValidator : MonoBehaviour
{
	/// <summary>
	/// Endpoint used when SendValidationRequest gets isDebugBuild true; a value set in the
	/// inspector replaces this default.
	/// </summary>
	[SerializeField]
	private string m_developmentUri = "https://purchase-validator-development.example/validate";

	/// <summary>
	/// Endpoint used when isDebugBuild is false.
	/// </summary>
	[SerializeField]
	private string m_releaseUri = "https://purchase-validator.example/validate";

	[SerializeField]
	private bool m_debugLogs = false;

	/// <summary>
	/// Seconds of unscaled time the request may run before it is reported as Timeout.
	/// </summary>
	const int VERIFICATION_TIMEOUT = 10;

	/// <summary>
	/// In a 400 response, the server error codes 401 to 407 map in order to InvalidPurchase through
	/// DuplicatedSubscription. None means no request could be built.
	/// </summary>
	public enum ValidationResponses
	{
		None,
		Success,
		NetworkError,
		HttpError,
		UnknownValidationError,
		InvalidPurchase,
		DuplicatedValidPurchase,
		DuplicatedInvalidPurchase,
		InvalidBundleId,
		InvalidPackageName,
		PurchaseNotExist,
		Timeout,
		SerializationError,
		DuplicatedSubscription
	}
    [MethodImpl(MethodImplOptions.NoInlining)]

    public bool GetReceipt(Product purchaseProduct, out string receiptJson, out string androidSignature)
    {
        // Both outputs start null, so every false return leaves them null.
        string json = null;
        receiptJson = json;
        androidSignature = null;
        if (!purchaseProduct.hasReceipt) return false;
        var jsonReceipt = (Dictionary<string,object>) Json.Deserialize(purchaseProduct.receipt);
        // Returns false only for a missing receipt or an empty or unparsed wrapper; a wrapper
        // without "Payload" throws from the dictionary indexer instead.
        if (jsonReceipt == null || jsonReceipt.Count == 0) return false;
        json = (string) jsonReceipt["Payload"];
        // On Android the payload is itself JSON, and its "json" and "signature" fields are split
        // into the two outputs.
        if(Application.platform == RuntimePlatform.Android) {
            var pay = (Dictionary<string,object>) Json.Deserialize(json);
            androidSignature = (string) pay["signature"];
            receiptJson = (string) pay["json"];
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer){
            // iOS passes the payload through unchanged. On any other platform the method still
            // returns true, but receiptJson stays null.
            receiptJson = json;
        }
        return true;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]

    public bool LocalValidation(Product product, bool isSubscription, out IPurchaseReceipt purchaseReceipt)
    {
        // The editor skips checking and returns true with a null receipt, so callers must accept a
        // null purchaseReceipt.
        if (Application.isEditor)
        {
            purchaseReceipt = null;
            return true;
        }
        // Signatures are checked against the Google Play and Apple key data, with the app
        // identifier as the expected bundle or package name.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        purchaseReceipt = null;
        bool validPurchase = true;
        try
        {
            var result = validator.Validate(product.receipt);
            // Validate may return several receipts: subscriptions take the last one, and anything
            // else takes the first. With 3 entries a subscription uses index 2 and a one-off
            // purchase uses index 0.
            int i = result.Length - 1;
            if (!isSubscription)
            {
                i = 0;
            }
            purchaseReceipt = result[i];
        }
        catch (IAPSecurityException)
        {
            // Because of the editor return above, this is reached only on devices, so any
            // IAPSecurityException yields false. Other exceptions are not caught.
            if (Application.isEditor) { validPurchase = true; }
            else { validPurchase = false; }
        }
        return validPurchase;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]

    public void ServerValidationiOS(IPurchaseReceipt receipt, string receiptJson, string userId, bool isDebugBuild, Action<ValidationResponses, string> callback)
    {
        string validationJson = null;

        if (Application.isEditor)
        {
            callback(ValidationResponses.Success, "Editor Test Purchase");
            return;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone the body carries the user, the transaction id and the receipt string from
            // GetReceipt.
            var appleData = new AppleValidationData();
            appleData.user_id = userId;
            appleData.transaction_id = receipt.transactionID;
            appleData.receipt = receiptJson;
                
            validationJson = JsonUtility.ToJson(appleData);
        }

        // On a platform that is neither the editor nor iPhone, no request is sent and the callback
        // gets None at once.
        if (validationJson != null)
        {
            StartCoroutine(SendValidationRequest(validationJson, isDebugBuild, callback));
        }
        else
        {
            callback(ValidationResponses.None, "validationJson is null, invalid platform only iOS and Android are supported");
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]

    public void ServerValidationAndroid(string receiptJson, string transactionID, string userId, string androidSignature,
        bool isDebugBuild, Action<ValidationResponses, string> callback)
    {
        string validationJson = null;

        if (Application.isEditor)
        {
            callback(ValidationResponses.Success, "Editor Test Purchase");
            return;
        }
        
        // There is no platform check here. The body nests the receipt data and signature under
        // "receipt", and JsonUtility turns the public field names into JSON keys.
        var androidData = new GoogleAndroidData();
        androidData.user_id = userId;
        androidData.transaction_id = transactionID;
        androidData.receipt.signature = androidSignature;
        androidData.receipt.data = receiptJson;
            
        validationJson = JsonUtility.ToJson(androidData);
        StartCoroutine(SendValidationRequest(validationJson, isDebugBuild, callback));
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    

    IEnumerator SendValidationRequest(string validationJson, bool isDebugBuild, Action<ValidationResponses, string> callback)
    {
        string uri = !isDebugBuild ? m_releaseUri : m_developmentUri;
        // The request is assembled by hand as a POST with a JSON content type and a raw UTF-8
        // body. The buffer download handler lets the error text be read for 400 replies.
        var handler = new UnityWebRequest();
        handler.url = uri;
        handler.downloadHandler = new DownloadHandlerBuffer();
        handler.method = UnityWebRequest.kHttpVerbPOST;
        handler.SetRequestHeader("Content-Type", "application/json");

        byte[] body = Encoding.UTF8.GetBytes(validationJson);
        handler.uploadHandler = new UploadHandlerRaw(body);

        handler.SendWebRequest();

        // Unscaled time keeps a changed time scale from stretching or shrinking the timeout.
        float startTime = Time.unscaledTime;
        float elapsed = 0;

        // Waits at least one frame, then polls once per frame until the request is done or 10
        // seconds have passed.
        do
        {
            yield return null;
            elapsed = Time.unscaledTime - startTime;
        }
        while (handler.isDone == false && elapsed < VERIFICATION_TIMEOUT);
        // Uses a strict comparison, so a loop that exits at exactly 10.0 with the request
        // unfinished is not counted as a timeout. An exit at 10.02 is.
        bool timeOut = elapsed > VERIFICATION_TIMEOUT;

        ValidationResponses response = ValidationResponses.None;
        string message = null;
        // Timeout is checked first, then network error, then HTTP error, so a timed-out request
        // reports Timeout even if it also failed.
        if (handler.isNetworkError || handler.isHttpError || timeOut)
        {
            if (timeOut)
            {
                response = ValidationResponses.Timeout;
                message = "Timeout";
            }
            else if (handler.isNetworkError)
            {
                response = ValidationResponses.NetworkError;
                message = string.Format("Network Error: {0}", handler.error);
            }
            else if (handler.isHttpError)
            {
                // Only a 400 reply is parsed for a structured error code; every other HTTP status
                // becomes HttpError with handler.error as its message.
                if (handler.responseCode == 400)
                {
                    string text = handler.downloadHandler.text;

                    ErrorResponse errorMsg = null;
                    // A parse exception is swallowed and leaves errorMsg null, which reports
                    // SerializationError below.
                    try
                    {
                        errorMsg = JsonUtility.FromJson<ErrorResponse>(text);
                    }
                    catch (Exception)
                    {
                    }
                    if (errorMsg != null)
                    {
                        message = errorMsg.error.desc;
                        // For example, a body of {"error":{"code":402,"desc":"..."}} gives
                        // DuplicatedValidPurchase with desc as the message; codes outside 401 to
                        // 407 give UnknownValidationError.
                        switch (errorMsg.error.code)
                        {
                            case 401:
                                response = ValidationResponses.InvalidPurchase;
                                break;
                            case 402:
                                response = ValidationResponses.DuplicatedValidPurchase;
                                break;
                            case 403:
                                response = ValidationResponses.DuplicatedInvalidPurchase;
                                break;
                            case 404:
                                response = ValidationResponses.InvalidBundleId;
                                break;
                            case 405:
                                response = ValidationResponses.InvalidPackageName;
                                break;
                            case 406:
                                response = ValidationResponses.PurchaseNotExist;
                                break;
                            case 407:
                                response = ValidationResponses.DuplicatedSubscription;
                                break;
                            default:
                                response = ValidationResponses.UnknownValidationError;
                                break;
                        }
                    }
                    else
                    {
                        response = ValidationResponses.SerializationError;
                        message = "Error 400 received but we failed serializing the response";
                    }
                }
                else
                {
                    response = ValidationResponses.HttpError;
                    message = handler.error;
                }
            }
        }
        else
        {
            // Any finished request without a network or HTTP error counts as Success, and the
            // response body is not read.
            response = ValidationResponses.Success;
            callback(response, "Success");
            yield break;
        }
        // Each path reaches the callback exactly once, either here or in the success branch above.
        callback(response, message);
    }
     
	/// <summary>
	/// JsonUtility writes these field names as the JSON keys of the iOS request, so renaming a
	/// field changes what the server receives.
	/// </summary>
	[Serializable]
	private class AppleValidationData
	{
		public string user_id;
		public string transaction_id;
		public string receipt;
    }

	[Serializable]
	private class GoogleAndroidData
	{
        [Serializable]
        public class Receipt
        {
            public string data;
            public string signature;
        }
        /// <summary>
        /// Created up front so ServerValidationAndroid can assign data and signature without a null
        /// check.
        /// </summary>
        public Receipt receipt = new Receipt();
		public string user_id;
		public string transaction_id;
    }
    
	[Serializable]
	private class SuccessResponse
	{
        public bool resource;
    }
    
	/// <summary>
	/// The shape a 400 body is parsed into: an "error" object with "desc" and "code".
	/// </summary>
	[Serializable]
	private class ErrorResponse
	{
        [Serializable]
        public class Error
        {
            public string desc;
            public int code;
        }
        public Error error = new Error();
    }
}
