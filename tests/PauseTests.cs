/*
 * Pause, settings, tutorial and save tests that drive a Game through text scripts (tap, wait, key,
 * swipe, slide, background, foreground) and read rows of the printed field. In the field, row 0 is
 * the bottom and row 9 the top where the main block '@' appears, '#' is a settled block and '+'
 * the aiming hint. A first play in new Game() opens the tutorial, while the Played() games here go
 * straight into the game. Restart begins a second run over the preferences the first one stored.
 */
using Tetris;
using UnityEngine;
using Xunit;
using static Game;

public class PauseTests
{
    [Fact]
    public void TheAimingToggle_ShowsTheHint_AndIsKept()
    {
        using var game = Played();
        // The 0.6 second wait after OnPlayButton lets the round start; no '+' is on screen before
        // aiming is switched on.
        Assert.DoesNotContain("+", game.Do("tap OnPlayButton\nwait 0.6"));
        Assert.Equal("...+..", Row(game.Do("tap OnAimingSwitch"), 0));
        Assert.Equal(0, Pref("Aiming"));
        using var again = game.Restart();
        Assert.True(Obj("AimingToggle").GetComponent<UIToggle>().value);
        Assert.Equal("...+..", Row(again.Do("tap OnPlayButton\nwait 0.6"), 0));
    }

    [Fact]
    public void TheSensibilitySlider_SetsTheLongSwipesDistance_AndIsKept()
    {
        using (var quick = Played())
            Assert.Equal(1, Column(quick.Do("tap OnPlayButton\nwait 0.6\nswipe left 150"), '@'));
        using var game = Played();
        game.Do("slide OnChangeSensibility 0.9");
        using var again = game.Restart();
        // After the slider is set to 0.9, the same 150 swipe stops at column 2, so each column
        // takes a longer swipe.
        Assert.Equal(2, Column(again.Do("tap OnPlayButton\nwait 0.6\nswipe left 150"), '@'));
    }

    [Fact]
    public void Pause_SavesAndShowsAnAd_ContinueAndEscapePlayOn_ExitEndsTheGame()
    {
        using var game = Played();
        game.Do("tap OnPlayButton\nwait 0.6");
        Assert.Contains("ad: interstitial", game.Do("tap OnPause"));
        Assert.Equal(1, Pref("SaveIsAvailable"));
        // Two seconds pass while paused and the block is still in the top row 9, so falling is
        // stopped.
        Assert.Equal("...@..", Row(game.Do("wait 2"), 9));
        game.Do("tap OnContinue\nwait 0.6");
        Assert.Equal(EGameState.Game, game.State);
        game.Do("key Escape");
        Assert.Equal(EGameState.Pause, game.State);
        // The 2 second wait comes before Escape, and Escape then returns from pause to the game.
        game.Do("wait 2\nkey Escape\nwait 0.6");
        Assert.Equal(EGameState.Game, game.State);
        game.Do("tap OnPause\ntap OnExit\nwait 1");
        Assert.Equal(EGameState.GameOver, game.State);
        Assert.Equal(0, Pref("SaveIsAvailable"));
    }

    [Fact]
    public void LeavingMidGame_PausesAndSaves_AndTheSavedGameComesBackPausedAfterARestart()
    {
        using var game = Played();
        // DropAt(1) leaves a block in column 1 of the bottom row before the app goes to the
        // background, which the restarted run shows again.
        game.Do("tap OnPlayButton\nwait 0.6\n" + DropAt(1) + "background");
        Assert.Equal(EGameState.Pause, game.State);
        Assert.Contains("animation: 03_RunSaveGame\n", game.Do("foreground"));
        using var again = game.Restart();
        Assert.Equal(EGameState.Pause, again.State);
        var screen = again.Do("");
        Assert.Equal(".#....", Row(screen, 0));
        Assert.Equal("...@..", Row(screen, 9));
        screen = again.Do("tap OnContinue\nwait 1.5");
        Assert.Equal(EGameState.Game, again.State);
        // After Continue and 1.5 seconds the block has fallen one row, from 9 to 8.
        Assert.Equal("...@..", Row(screen, 8));
    }

    [Fact]
    public void TheTutorial_RunsOnTheFirstPlay_AndAgainFromItsButton_ThenTheGameGoesOn()
    {
        using var game = new Game();
        game.Do("tap OnPlayButton\nwait 0.6");
        Assert.Equal(EGameState.Tutorial, game.State);
        Assert.True(Obj("HintSwipeRight").activeSelf);
        // In the tutorial, a click followed by a 30 left swipe leaves the block in its start
        // column 3.
        Assert.Equal(3, Column(game.Do("click\nswipe left 30"), '@'));
        // A 200 right swipe moves the block only one column, from 3 to 4.
        Assert.Equal(4, Column(game.Do("swipe right 200\nwait 0.6"), '@'));
        Assert.Equal(3, Column(game.Do("swipe left 30\nwait 0.6"), '@'));
        Assert.Equal("...#..", Row(game.Do("click\nwait 0.6"), 0));
        Assert.Equal(EGameState.Game, game.State);
        // Finishing the tutorial stores FirstRun as 0; the first launch wrote it as 1.
        Assert.Equal(0, Pref("FirstRun"));
        game.Do("tap OnPlayTutorial\nwait 0.6");
        Assert.Equal(EGameState.Tutorial, game.State);
    }

    [Fact]
    public void TheNews_ShowsAtLaunch_AndIsGoneForGoodAfterAPause()
    {
        using var game = Played();
        Assert.True(Obj("NewsInGame").activeSelf);
        game.Do("tap OnPlayButton\nwait 0.6\ntap OnPause");
        Assert.False(Obj("NewsInGame").activeSelf);
        using var again = game.Restart();
        // The news stays hidden in the restarted run, so hiding it was stored.
        Assert.False(Obj("NewsInGame").activeSelf);
    }

    [Fact]
    public void DebugGameOver_EndsTheGameOnlyInATestBuild()
    {
        using var game = Played();
        game.Do("tap OnPlayButton\nwait 0.6\ntap OnDebugGameOver\nwait 0.1");
        // Without testBuild, the debug game-over button leaves the round running.
        Assert.Equal(EGameState.Game, game.State);
        using var test = game.Restart(testBuild: true);
        test.Do("tap OnPlayButton\nwait 0.6\ntap OnDebugGameOver\nwait 0.1");
        Assert.Equal(EGameState.GameOver, test.State);
    }
}
