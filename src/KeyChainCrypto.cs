/*
 * Encrypts and decrypts strings with DES, deriving an 8-byte key and IV from a secret string.
 * Crypt and Decrypt both derive them through GetKeys, so only the same secret reverses a result.
 * Text travels as UTF-16 bytes encoded in Base64.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class KeyChainCrypto
{
    public KeyChainCrypto()
    {
        ;
    }
    /// <summary>
    /// The key takes the secret's first 8 UTF-8 bytes, padding with its last byte; the IV takes the
    /// bytes reversed, padding with the first. For "abc" the key is a,b,c,c,c,c,c,c and the IV is
    /// c,b,a,a,a,a,a,a. An empty secret throws on index -1.
    /// </summary>
    private static void GetKeys(string secret, out byte[] key, out byte[] iv)
    {
        var secretBytes = Encoding.UTF8.GetBytes(secret);
        key = new byte[8];
        iv = new byte[8];
        for (int i = 0; i < key.Length; i++)
        {
            if (secretBytes.Length > i)
                key[i] = secretBytes[i];
            else
                key[i] = secretBytes[secretBytes.Length - 1];
        }
        for (int i = 0; i < iv.Length; i++)
        {
            if (secretBytes.Length - 1 - i >= 0)
                iv[i] = secretBytes[secretBytes.Length - 1 - i];
            else
                iv[i] = secretBytes[0];
        }
    }
    public static string Crypt(string text, string secret)
    {
        byte[] key, iv;
        GetKeys(secret, out key, out iv);
        SymmetricAlgorithm sa = DES.Create();
        ICryptoTransform ct = sa.CreateEncryptor(key, iv);
        byte[] input = Encoding.Unicode.GetBytes(text);
        byte[] output = ct.TransformFinalBlock(input, 0, input.Length);
        return Convert.ToBase64String(output);
    }
    public static string Decrypt(string text, string secret)
    {
        byte[] key, iv;
        GetKeys(secret, out key, out iv);
        SymmetricAlgorithm sa = DES.Create();
        ICryptoTransform ct = sa.CreateDecryptor(key, iv);
        byte[] input = Convert.FromBase64String(text);
        byte[] output = ct.TransformFinalBlock(input, 0, input.Length);
        return Encoding.Unicode.GetString(output);
    }
}
