/*
 * Shop, skin, video reward and spinner tests. The GameOver constant ends a round through the debug
 * button, so the tests that use it start with Played(true). The stored preferences track the
 * chosen skin in CurrentSkin, owned skins as SkinN flags set to 1, coins in Coins, and the next
 * video's payout in VideoReward. The rounds end at game over and move to the menu or the shop, and
 * the tests read both the printed animations and the preferences.
 */
using System.Linq;
using Tetris;
using UnityEngine;
using Xunit;
using static Game;

public class ShopTests
{
    private const string GameOver = "tap OnPlayButton\nwait 0.6\ntap OnDebugGameOver\nwait 1\n";

    [Fact]
    public void GameOverToMenuAndToShop_GiveAPaidRandomSkin_WhileTheCoinsReach()
    {
        using var game = Played(true, "Coins=150");
        Assert.True(Obj("BigNewSkinButton").activeSelf);
        game.Do(GameOver);
        Assert.True(Obj("NewSkinButton").activeSelf);
        Assert.False(Obj("GameOverVideoButton").activeSelf);
        Assert.Contains("animation: 06_GameOverToMenu", game.Do("tap OnReset\nwait 1.5"));
        Assert.Equal(EGameState.Menu, game.State);
        // 150 coins become 50 after the reset, so the random skin given here costs 100.
        Assert.Equal(50, Pref("Coins"));
        // With 50 coins left, not enough for another skin, the big new-skin button is hidden.
        Assert.False(Obj("BigNewSkinButton").activeSelf);
        int skin = Pref("CurrentSkin");
        Assert.Equal(1, Pref("Skin" + skin));
        // The chosen skin is marked as owned, and the main block's sprite name ends in its number.
        Assert.Equal("t_block_skin" + skin, game.Scene.MainBlock.GetComponent<UISprite>().spriteName);

        Assert.Contains("animation: 06_GameOverToShop", game.Do(GameOver + "tap OnResetToShop\nwait 1.5"));
        Assert.Equal(50, Pref("Coins"));
        // OnResetToShop takes no coins at 50, and the new-skin button stays hidden.
        Assert.False(Obj("NewSkinButton").activeSelf);
    }

    [Fact]
    public void TheShopReachedFromGameOver_PaysAWatchedVideo_AndClosesByEscape()
    {
        using var game = Played(true);
        game.Do(GameOver + "tap OnResetToShop\nwait 2.5");
        // The video watched in the shop pays 50 coins, starting from none.
        Assert.Contains("coins: 50", game.Do("tap ShowVideoReward\ndialog yes\nwait 3"));
        game.Do("key Escape");
        Assert.Equal(EGameState.Menu, game.State);
    }

    [Fact]
    public void TheSixthResetInARowWithANewSkin_GoesToTheShop()
    {
        using var game = Played(true, "Coins=500");
        for (int reset = 0; reset < 5; reset++)
            Assert.Contains("06_GameOverToMenu", game.Do(GameOver + "tap OnReset\nwait 1.5"));
        // 500 coins pay for five skins at 100 each, which leaves 0.
        Assert.Equal(0, Pref("Coins"));
        // The sixth reset in a row after a new skin goes to the shop instead of the menu.
        Assert.Contains("06_GameOverToShop", game.Do(GameOver + "tap OnReset\nwait 1.5"));
    }

    [Fact]
    public void TheShop_ChoosesOnlyOwnedSkins_ForTheBlocks_AndClosesByButtonOrEscape()
    {
        using var game = Played(false, "Skin2=1");
        game.Do("tap OnOpenShop\ntap OnClick 2");
        Assert.Equal(EGameState.Shop, game.State);
        Assert.Equal(2, Pref("CurrentSkin"));
        Assert.Equal("t_block_skin2", game.Scene.Field.GetChild(0).GetComponent<UISprite>().spriteName);
        // Skin 3 isn't owned, so choosing it keeps CurrentSkin at 2.
        game.Do("tap OnClick 3");
        Assert.Equal(2, Pref("CurrentSkin"));
        game.Do("tap OnCloseShop");
        Assert.Equal(EGameState.Menu, game.State);
        // After the shop closes, the skin list is left centred on the chosen Skin2.
        Assert.Equal(Obj("Skin2"), Obj("SkinList").GetComponent<UICenterOnChild>().centeredObject);
        game.Do("tap OnOpenShop\nwait 2\nkey Escape");
        Assert.Equal(EGameState.Menu, game.State);
    }

    [Fact]
    public void TheVideoReward_NotReadyOrNotFinishedGivesNothing_FinishedGivesCoinsAndASmallerNextReward()
    {
        using var game = Played();
        game.Do("tap OnOpenShop\nwait 1");
        // "dialog no" closes the video early, which prints the early-close line and fades in the
        // no-result notice.
        Assert.Contains("ad: video closed before the end", game.Do("tap ShowVideoReward\ndialog no"));
        Assert.True(Obj("VideoNoResult").GetComponent<TweenAlpha>().enabled);
        // After 3 seconds the next tap prints no ad line and shows the not-ready notice instead.
        Assert.DoesNotContain("ad:", game.Do("wait 3\ntap ShowVideoReward"));
        Assert.True(Obj("VideoNotReady").GetComponent<TweenAlpha>().enabled);
        var screen = game.Do("wait 3\ntap ShowVideoReward\ndialog yes\nwait 3");
        Assert.Contains("animation: 10_VideoRewardedInMenu", screen);
        Assert.Contains("coins: 50", screen);
        Assert.Equal(EGameState.Shop, game.State);
        using var again = game.Restart();
        // The first finished video paid 50, and the restarted run offers 40 for the next one.
        Assert.Equal("+40", Obj("VideoPriceShop").GetComponent<UILabel>().text);
    }

    [Fact]
    public void TheVideoReward_FromTheGameOverScreen_StopsAtItsMinimum()
    {
        using var game = Played(true, "VideoReward=20");
        var screen = game.Do(GameOver + "tap ShowVideoReward\ndialog yes\nwait 3");
        Assert.Contains("animation: 10_VideoRewarded\n", screen);
        Assert.Contains("coins: 20", screen);
        // Starting at 20, the reward pays 20 and stays at 20, so it doesn't drop below that.
        Assert.Equal(20, Pref("VideoReward"));
        Assert.Equal(EGameState.GameOver, game.State);
    }

    [Fact]
    public void TheSpinner_FirstSpinIsFree_ThenForAVideo_AddsTheSectorUnderThePointer_AndClosesBack()
    {
        using var game = Played(true);
        game.Do(GameOver);
        Assert.DoesNotContain("ad:", game.Do("tap Spin"));
        // The first spin plays no ad and sets SpinnerIsUse to 1, which swaps the free button for
        // the video one.
        Assert.Equal(1, Pref("SpinnerIsUse"));
        Assert.True(Obj("VideoSpinButton").activeSelf && !Obj("FreeSpinButton").activeSelf);
        // The 12 second wait gives the wheel time to stop before its reward is read.
        game.Do("tap OnGetReward\nwait 12");
        int won = Pref("Coins");
        var sectors = Enumerable.Range(0, 12).Select(i => Obj("Sector" + i).transform.GetChild(1).GetComponent<UILabel>().text).ToList();
        // The pointer's z angle is cut to an int and divided by 30, one step for each of the 12
        // sectors, and the sector index counts down from 11. For example, an angle of 95.7 gives
        // 95 / 30 = 3, which reads sector 8.
        Assert.Equal(sectors[11 - (int)Obj("SpinnerPointer").transform.rotation.eulerAngles.z / 30], won.ToString());
        game.Do("key Escape\nwait 1");
        Assert.Equal(EGameState.GameOver, game.State);

        Assert.Contains("ad: rewarded video plays", game.Do("tap Spin"));
        game.Do("dialog yes\ntap OnGetReward\nwait 12");
        int second = Pref("Coins");
        Assert.True(second > won);
        game.Do("tap Respin\ndialog yes\nwait 12");
        // Respin, with its video watched, adds more coins on top of the second win.
        Assert.True(Pref("Coins") > second);
        game.Do("tap OnCloseSpinner\nwait 1");
        Assert.Equal(EGameState.GameOver, game.State);
        // Closing the spinner returns to game over, and the spinner panel is left fully
        // transparent.
        Assert.Equal(0f, Obj("SpinnerPanel").GetComponent<UIPanel>().alpha);
    }
}
