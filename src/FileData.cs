/// <summary>
/// Carries content both as a string and as raw bytes; neither is set here.
/// </summary>
public class FileData {
    public string text;
    public byte[] bytes;
}
