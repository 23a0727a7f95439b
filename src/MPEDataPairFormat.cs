/// <summary>
/// The form in which the multiplayer events' dates are uploaded (GFFOnlineManager.UploadFormattedData).
/// </summary>
public enum MPEDataPairFormat
{
    milliseconds
}
