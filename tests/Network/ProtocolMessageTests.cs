using Elvizo;
using Xunit;

public class ProtocolMessageTests
{
    static ClientLoginResponse Login()
    {
        return new ClientLoginResponse
        {
            Ec = 11, Id = 1234567890123UL, Name = "Ünïcode name", Coin = 300, Diamond = 7, Token = "tok",
            Character = new Elvizo.CharacterInfo(), Language = "zh", AdsRewardBoxCount = 3
        };
    }

    [Fact]
    public void LoginResponseSurvivesItsOwnSerializeAndDeserialize()
    {
        byte[] bytes = ClientLoginResponse.SerializeToBytes(Login());

        ClientLoginResponse back = ClientLoginResponse.Deserialize(bytes);

        Assert.Equal(11, back.Ec);
        Assert.Equal(1234567890123UL, back.Id);
        Assert.Equal("Ünïcode name", back.Name);
        Assert.Equal(300u, back.Coin);
        Assert.Equal(7u, back.Diamond);
        Assert.Equal("tok", back.Token);
        Assert.NotNull(back.Character);
        Assert.Equal("zh", back.Language);
        Assert.Equal(3u, back.AdsRewardBoxCount);
    }
}
