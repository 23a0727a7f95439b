/*
 * Converts between byte arrays and lowercase hexadecimal or Base64 text. Hex encoding builds the
 * string one byte at a time, splitting each byte into two nibbles that are mapped to characters.
 * Hex decoding reads characters in pairs and recombines their nibble values. Base64 conversion
 * passes straight through to System.Convert.
 */
using System.Text;
using UnityEngine;
using System.Runtime.CompilerServices;

public static class ByteTool
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] HexToBytes(string hexStr)
    {
        // Two characters make one byte, so an odd trailing character is dropped: an input of
        // length 5 gives 2 bytes.
        int numberChars = Mathf.FloorToInt(hexStr.Length * 1f / 2f);

        byte[] bytes = new byte[numberChars];

        for (int i = 0; i < numberChars; i++)
        {
            // The high nibble is shifted left four bits and the low nibble added, so "3f" gives
            // 3*16 + 15 = 63. Only lowercase 0-9 and a-f are recognised; any other character
            // counts as 0.
            bytes[i] = (byte)((ToNibble(hexStr[i * 2]) << 4) + (ToNibble(hexStr[i * 2 + 1])));
        }

        return bytes;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string BytesToHex(byte[] bytes)
    {
        var hexStr = new StringBuilder();

        for (int i = 0; i < bytes.Length; i++)
        {
            hexStr.Append(BytesToHex(bytes[i]));
        }

        return hexStr.ToString();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string BytesToHex(byte b)
    {
        // Masking and shifting split the byte into its two four-bit halves, so 0xA7 gives 10 and
        // 7, written as "a7".
        var upper = (byte)((b & 0xf0) >> 4);
        var lower = (byte)(b & 0x0f);

        return string.Format("{0}{1}", NibbleToChar(upper), NibbleToChar(lower));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string BytesToBase64(byte[] bytes)
    {
        return System.Convert.ToBase64String(bytes);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] Base64ToBytes(string base64Str)
    {
        return System.Convert.FromBase64String(base64Str);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static byte ToNibble(char c)
    {
        switch (c)
        {
            case '0': return 0;
            case '1': return 1;
            case '2': return 2;
            case '3': return 3;
            case '4': return 4;
            case '5': return 5;
            case '6': return 6;
            case '7': return 7;
            case '8': return 8;
            case '9': return 9;
            case 'a': return 10;
            case 'b': return 11;
            case 'c': return 12;
            case 'd': return 13;
            case 'e': return 14;
            case 'f': return 15;
        }

        // This fallback covers characters outside the switch, which decode as a zero nibble.
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static char NibbleToChar(byte nibble)
    {
        switch (nibble)
        {
            case 0: return '0';
            case 1: return '1';
            case 2: return '2';
            case 3: return '3';
            case 4: return '4';
            case 5: return '5';
            case 6: return '6';
            case 7: return '7';
            case 8: return '8';
            case 9: return '9';
            case 10: return 'a';
            case 11: return 'b';
            case 12: return 'c';
            case 13: return 'd';
            case 14: return 'e';
            case 15: return 'f';
        }

        // Callers in this class pass only four-bit masked values, so every input they send matches
        // a case above.
        return '0';
    }

}
