using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using FenleMex;
using Xunit;

// The more-games panel, shown as a host game shows it (nothing in this game calls Show): its list comes from the
// server stand-in's HTTP service at GAME_HTTP.
public class MoreGamesTests
{
    [Fact]
    public void ShowFillsTheGameBoxesFromTheServedList()
    {
        GameHost.Boot();
        MoreGamesPanelController panel = MoreGamesPanelController.Instance;
        panel.Show();
        Assert.True(panel.IsShowPanel());
        Assert.True(GameHost.Until(() => panel.gameBoxList != null && panel.gameBoxList.Count > 0));

        JsonObject served = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "moregames.json"))).AsObject();
        Assert.Equal(served["games"].AsArray().Select(g => (string)g["name"]), panel.gameBoxList.Select(b => b.gameName.text));
        Assert.Equal(served["games"].AsArray().Select(g => (string)g["description"]), panel.gameBoxList.Select(b => b.gameDescription.text));
        Assert.Equal((string)served["headerText"], panel.headerText.text);
        Assert.False(panel.loadingAnimation.gameObject.activeSelf);
        Assert.False(panel.noInternetConnection.gameObject.activeSelf);
    }
}
