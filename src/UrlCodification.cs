/// <summary>
/// How a downloader builds its requests: plain url, or an item of the S3 bucket.
/// </summary>
public enum UrlCodification
{
    NONE,
    S3
}
