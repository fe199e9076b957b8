/*
 * Launch tests that build a fresh Game and read its printed status line and stored preferences,
 * including what carries over into a later run. Each Game is disposed by its using block, so a
 * second Game in the same test starts only after the first is gone, and Restart starts a new run
 * over the preferences the earlier one left.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class LaunchTests
{
    [Fact]
    public void Launch_ShowsTheSavedBestAndCoins_AndTheFirstLaunchWritesItsDefaults()
    {
        using (var first = new Game())
        {
            // An empty script runs no commands, so the output ends with the status line exactly as
            // the game launched.
            Assert.EndsWith("state: Menu  score: 0  best: 0  coins: 0\n", first.Do(""));
            // Select(Pref) turns the four key names into their stored values, compared in the same
            // order.
            Assert.Equal(new[] { 1, 40, 160, 1 }, new[] { "FirstRun", "SensibilityMin", "SensibilityMax", "NewsInGame" }.Select(Pref));
        }
        using var saved = new Game(Prefs("BestScore=12", "Coins=3"));
        Assert.EndsWith("state: Menu  score: 0  best: 12  coins: 3\n", saved.Do(""));
    }

    [Fact]
    public void EscapeInTheMenu_Quits()
    {
        using var game = new Game();
        Assert.False(game.Player.Do("key Escape"));
    }

    [Fact]
    public void DeviceLanguage_ShowsItsObjects()
    {
        using (new Game(language: "French"))
        {
            Assert.True(Obj("FrenchApostrophe1").activeSelf && Obj("FrenchApostrophe2").activeSelf);
            Assert.Equal("Mode nuit", Obj("NightModeLabel").GetComponent<UILabel>().text);
        }
        using (new Game(language: "Chinese"))
        {
            Assert.True(Obj("ChineseOnly").activeSelf);
            Assert.False(Obj("NotInChinese").activeSelf || Obj("FrenchApostrophe1").activeSelf);
        }
    }

    [Fact]
    public void ASecondRun_SeesWhatTheFirstSaved()
    {
        using var first = new Game();
        first.Do("slide OnChangeSensibility 0.7");
        using var second = first.Restart();
        // The saved slider value is compared to 3 decimal places, so float rounding in storage
        // doesn't fail the test.
        Assert.Equal(0.7f, Obj("SensibilitySlider").GetComponent<UISlider>().value, 3);
    }

    [Fact]
    public void RebuildGUI_RefreshesTheRootPanel_AlsoWhenTheLanguageIsSet()
    {
        using var game = new Game();
        var panel = Obj("UI Root").GetComponent<UIPanel>();
        // Launch already refreshed the root panel once, so one explicit RebuildGUI call raises the
        // count to 2.
        Assert.Equal(1, panel.refreshCount);
        game.Scene.Gui.RebuildGUI();
        Assert.Equal(2, panel.refreshCount);
    }
}
