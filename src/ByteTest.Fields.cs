public partial class ByteTest
{
	/// <summary>Comma-separated decimal bytes, and the same bytes as hex and as Base64.</summary>
	public string bytesStr = string.Empty;
	public string hexStr = string.Empty;
	public string base64Str = string.Empty;
}
