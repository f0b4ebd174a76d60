using Xunit;

public class FixKeyEncryptorTests
{
    [Fact]
    public void SaveStringRoundTripsThroughCipherText()
    {
        const string save = "{\"coins\":120,\"name\":\"球球\"}";

        string cipher = FixKeyEncryptor.Encrypt(save);

        Assert.NotEqual(save, cipher);
        Assert.Equal(save, FixKeyEncryptor.Decrypt(cipher));
    }

    [Fact]
    public void DamagedCipherTextGivesNull()
    {
        string cipher = FixKeyEncryptor.Encrypt("{\"coins\":120}");
        string damaged = cipher.Substring(0, cipher.Length - 6) + "AAAAAA";

        Assert.Null(FixKeyEncryptor.Decrypt(damaged));
        Assert.Null(FixKeyEncryptor.Decrypt("not base64!"));
    }
}
