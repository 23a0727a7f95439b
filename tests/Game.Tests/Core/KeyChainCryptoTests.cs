/*
 * Checks that KeyChainCrypto.Crypt changes the text and that Decrypt gives it back only with the
 * same secret; a wrong secret may throw CryptographicException, counted here as null, or return
 * some other text.
 */
using Xunit;

public class KeyChainCryptoTests
{
    [Fact]
    public void CryptedTextDecryptsBackWithTheSameSecretOnly()
    {
        string crypted = KeyChainCrypto.Crypt("player-42", "a secret");
        Assert.NotEqual("player-42", crypted);
        Assert.Equal("player-42", KeyChainCrypto.Decrypt(crypted, "a secret"));
        string wrong;
        try { wrong = KeyChainCrypto.Decrypt(crypted, "another"); }
        catch (System.Security.Cryptography.CryptographicException) { wrong = null; }
        Assert.NotEqual("player-42", wrong);
    }
}
