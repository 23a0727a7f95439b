using K4os.Compression.LZ4;

/// <summary>
/// LZ4 compression of save data and downloaded files, through the K4os.Compression.LZ4 package.
/// The compressed block carries its own length, so it decompresses without side information.
/// </summary>
public static class DataCompressor
{
    public static byte[] LZ4Compress(byte[] _data)
    {
        return LZ4Pickler.Pickle(_data);
    }

    public static byte[] LZ4Decompress(byte[] _data)
    {
        return LZ4Pickler.Unpickle(_data);
    }
}
