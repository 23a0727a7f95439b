using System;
using K4os.Compression.LZ4;

/// <summary>
/// Reads downloaded files held as a compressed text stream: "LZ4STREAM:" + the original length +
/// ":" + the LZ4 block in Base64 (text, so that it survives the ASCII read of the download).
/// Anything else is not a stream and is used as it came.
/// </summary>
public class CompressorManager
{
    const string STREAM_HEADER = "LZ4STREAM:";

    static CompressorManager instance;

    public static CompressorManager Instance
    {
        get
        {
            if (instance == null)
                instance = new CompressorManager();
            return instance;
        }
    }

    public bool IsStreaming(string _text)
    {
        return _text != null && _text.StartsWith(STREAM_HEADER, StringComparison.Ordinal) && _text.IndexOf(':', STREAM_HEADER.Length) > 0;
    }

    public int StreamLength(string _text)
    {
        return int.Parse(_text.Substring(STREAM_HEADER.Length, _text.IndexOf(':', STREAM_HEADER.Length) - STREAM_HEADER.Length));
    }

    public byte[] InputStreamData(string _text)
    {
        return Convert.FromBase64String(_text.Substring(_text.IndexOf(':', STREAM_HEADER.Length) + 1));
    }

    public byte[] Decompress(int _length, byte[] _data)
    {
        byte[] output = new byte[_length];
        LZ4Codec.Decode(_data, 0, _data.Length, output, 0, _length);
        return output;
    }
}
