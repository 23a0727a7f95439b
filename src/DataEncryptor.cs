using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Security.Cryptography;

/// <summary>
/// static class to encrypt data and decrypt data to store and read in database or server
/// </summary>
public static class DataEncryptor {
    
    #region ENCRYPT/DECRYPT
    /// <summary>
    /// Output layout is 32 bytes salt, then 32 bytes IV, then ciphertext; DecryptFromBase64 splits
    /// input at these same offsets, so both must change together.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] EncryptToBytes(byte[] plainTextBytes, string passPhrase) {

        //GENERATE SALT and IV to protect the encription algorithm
        var saltStringBytes = Generate256BitsOfRandomEntropy();
        // The IV is 32 bytes because the block size below is 256 bits; a 16-byte IV would not
        // match that block size.
        var ivStringBytes = Generate256BitsOfRandomEntropy();

        //GENERATE PASSKEY USING SALT
        var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, 1000);
        // 32 derived bytes give a 256-bit key; salt, iteration count and key length must match the
        // decrypt side or the key differs.
        var keyBytes = password.GetBytes(32);

        using (RijndaelManaged symmetricKey = new RijndaelManaged()) {

            // A 256-bit block is Rijndael-only, not AES, so data written here can only be read
            // back with the same block size.
            symmetricKey.BlockSize = 256;
            symmetricKey.Mode = CipherMode.CBC;
            symmetricKey.Padding = PaddingMode.PKCS7;

            //ENCRYPT ELEMENT
            using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes)) {
                using (MemoryStream memoryStream = new MemoryStream()) {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write)) {
                        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                        // Flushing the final block writes the PKCS7 padding; reading memoryStream
                        // before this would leave the last block out.
                        cryptoStream.FlushFinalBlock();
                        var encrypted_output = saltStringBytes;
                        encrypted_output = encrypted_output.Concat(ivStringBytes).ToArray();
                        encrypted_output = encrypted_output.Concat(memoryStream.ToArray()).ToArray();

                        memoryStream.Close();
                        cryptoStream.Close();
                        return encrypted_output;
                    }
                }
            }
        }       
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string EncryptToBase64String(byte[] plainTextBytes, string passPhrase) {

        return Convert.ToBase64String(EncryptToBytes(plainTextBytes, passPhrase));
    }
    /// <summary>
    /// Expects at least 64 bytes after Base64 decoding; shorter input leaves an empty ciphertext
    /// and decryption throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] DecryptFromBase64(string cipherText, string passPhrase) {

        // Get the complete stream of bytes that represent:
        // [32 bytes of Salt] + [32 bytes of IV] + [n bytes of CipherText]
        var encryptedBase64Data = Convert.FromBase64String(cipherText);
        // Get the other 2 parameters
        var saltStringBytes = encryptedBase64Data.Take(32).ToArray();
        var ivStringBytes = encryptedBase64Data.Skip(32).Take(32).ToArray();
        var cipherTextBytes = encryptedBase64Data.Skip(64).Take(encryptedBase64Data.Length - 64).ToArray();

        var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, 1000);
        var keyBytes = password.GetBytes(32);

        using (RijndaelManaged symmetricKey = new RijndaelManaged()) {
            symmetricKey.BlockSize = 256;
            symmetricKey.Mode = CipherMode.CBC;
            symmetricKey.Padding = PaddingMode.PKCS7;

            using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes)) {
                using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes)) {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read)) {
                        
                        // The buffer is sized to the ciphertext, which is at least as long as the
                        // plaintext, and is cut to the bytes actually read.
                        byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                        int totalRead = 0;

                        while (true)
                        {
                            // Read until the stream ends, counting the bytes actually decrypted.
                            int read = cryptoStream.Read(plainTextBytes, totalRead, plainTextBytes.Length - totalRead);
                            if (read > 0) {
                                totalRead += read;
                                continue;
                            }
                            memoryStream.Close();
                            cryptoStream.Close();
                            break;
                        }

                        Array.Resize(ref plainTextBytes, totalRead);
                        return plainTextBytes;
                    }
                }
            }
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static byte[] Generate256BitsOfRandomEntropy() {
        var randomBytes = new byte[32]; // 32 Bytes will give us 256 bits.
        using (var rngCsp = new RNGCryptoServiceProvider()) {
            // Fill the array with cryptographically secure random bytes.
            rngCsp.GetBytes(randomBytes);
        }
        return randomBytes;
    }
    /// <summary>
    /// Reverses Plain2CryptedAndZipped: decrypt with the game password,
    /// LZ4-decompress, then drop any NUL characters.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] CryptedAndZipped2Plain(byte[] _cryptedAndZipped) {
       
        var decrypted = DecryptFromBase64(System.Convert.ToBase64String(_cryptedAndZipped), GameFSM.Instance.gamePWD);
        // The decrypted array already has the exact plaintext length, so no trimming is needed.

        var unzipped = DataCompressor.LZ4Decompress(decrypted);
        //QUITA EL TERMINO 
        var result =  System.Text.Encoding.UTF8.GetBytes( System.Text.Encoding.UTF8.GetString(unzipped).Replace("\0", string.Empty));

        return result;
    }


    /// <summary>
    /// Compresses first, then encrypts with the game password; the Base64 round trip returns the
    /// same bytes that EncryptToBytes produced.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] Plain2CryptedAndZipped(byte[] _plain) {
        // zipp
        var zipped = DataCompressor.LZ4Compress(_plain);
        string encrypted = EncryptToBase64String(zipped, GameFSM.Instance.gamePWD);
        byte[] result = System.Convert.FromBase64String(encrypted);
        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] Compressed2Encrypted(byte[] _compressed) {
        return EncryptToBytes(_compressed, GameFSM.Instance.gamePWD);
    }
    #endregion

    #region BYTESCONVERSION

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void PrintBytes(string context, byte[] input) {
        var stringResult = string.Empty;
        for (var i = 0; i < input.Length; i++) {
            stringResult += input[i] + " ";
        }
    }
    /// <summary>
    /// None means use the game's write mode; any mode other than Compressed or
    /// CompressedAndEncrypted returns null, and callers treat that null as a failure.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static byte[] ConvertToPlainTest(byte[] _input, ConversionMode _conversionMode = ConversionMode.None) {
        byte[] result = null;
        if (_conversionMode == ConversionMode.None) {
            _conversionMode = GameFSM.Instance.writeMode;
        }

        if (_conversionMode == ConversionMode.Compressed) {
            result =  DataCompressor.LZ4Decompress(_input);
        } else if(_conversionMode == ConversionMode.CompressedAndEncrypted) {
            result = DataEncryptor.CryptedAndZipped2Plain(_input);
        }
        
        
        return result;
    }

    #endregion
}
