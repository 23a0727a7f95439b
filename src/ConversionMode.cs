/// <summary>
/// How save data is written: None defers to the game's write mode, Plain is JSON text, Compressed
/// is LZ4, CompressedAndEncrypted is LZ4 then Rijndael with the game password.
/// </summary>
public enum ConversionMode
{
    None,
    Plain,
    Compressed,
    CompressedAndEncrypted
}
