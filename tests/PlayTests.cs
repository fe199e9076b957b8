/*
 * Gameplay tests on a field six columns wide, printed with row 0 at the bottom. Each test taps
 * play and waits 0.6 seconds for the round to start, then feeds keys, swipes and clicks and reads
 * the main block's column with Column or a whole row with Row. DropAt(n) and FillRow() return
 * script text that is joined to the other commands. Engine.Frame advances a single frame where a
 * test counts frames or waits on a component directly.
 */
using Tetris;
using UnityEngine;
using Xunit;
using static Game;

public class PlayTests
{
    [Fact]
    public void TheMainBlock_FallsAndTurnsByKeysAndSwipes()
    {
        using var game = Played();
        Assert.Equal("...@..", Row(game.Do("tap OnPlayButton\nwait 0.6"), 9));
        Assert.Equal(EGameState.Game, game.State);
        // At the starting speed the block moves down one row within 0.8 seconds.
        Assert.Equal("...@..", Row(game.Do("wait 0.8"), 8));
        Assert.Equal(2, Column(game.Do("key LeftArrow"), '@'));
        Assert.Equal(3, Column(game.Do("key RightArrow"), '@'));
        Assert.Equal(4, Column(game.Do("swipe right 30"), '@'));
        // A 300 left swipe carries the block to column 0, and the next left key leaves it there at
        // the wall.
        Assert.Equal(0, Column(game.Do("swipe left 300"), '@'));
        Assert.Equal(0, Column(game.Do("key LeftArrow"), '@'));
    }

    [Fact]
    public void TheDownKeyATapAndASwipeDown_DropTheBlock_AndAStackBlocksTurns()
    {
        using var game = Played();
        game.Do("tap OnPlayButton\nwait 0.6");
        // The down key drops the block straight from row 9 to the bottom row.
        Assert.Equal("...@..", Row(game.Do("key DownArrow"), 0));
        // The next block appears in column 3 again; moved left once and dropped by a click, it
        // lands beside the settled one, in column 2.
        Assert.Equal("..@#..", Row(game.Do("wait 0.1\nkey LeftArrow\nclick"), 0));
        Assert.Equal("...@..", Row(game.Do("wait 0.1\nswipe down 100"), 1));
        // The block swiped down sits at column 3 of row 1, so the falling block at column 2 can't
        // move right into it.
        Assert.Equal("..@#..", Row(game.Do("wait 0.1\nkey LeftArrow\nwait 6.9\nkey RightArrow"), 1));
    }

    [Fact]
    public void AFullRow_GoesAndScores_AndTheRowsAboveComeDown()
    {
        using var game = Played();
        var screen = game.Do("tap OnPlayButton\nwait 0.6\n" + DropAt(0) + FillRow());
        // LastIndexOf("state") picks the status line printed last, after all the commands have
        // run.
        Assert.StartsWith("state: Game  score: 1", screen.Substring(screen.LastIndexOf("state")));
        // One cleared row scores 1, and the block dropped in column 0 is left in the bottom row
        // with nothing above it.
        Assert.Equal("#.....", Row(screen, 0));
        Assert.Equal("......", Row(screen, 1));
    }

    [Fact]
    public void TheSpeed_RisesOnceTheScoreReachesTheStart()
    {
        using var game = Played();
        game.Do("tap OnPlayButton\nwait 0.6");
        int before = FramesToFall(game);
        for (int row = 0; row < 11; row++) game.Do(FillRow());
        // Eleven full rows raise the score until the block falls in fewer frames than at the
        // start.
        Assert.True(FramesToFall(game) < before);
    }

    // Frames between two falls of the main block.
    private static int FramesToFall(Game game)
    {
        // The outer loop runs twice, and frames += falls adds 0 during the first pass. The first
        // pass therefore only waits for a fall, and only the frames up to the second fall are
        // counted.
        int frames = 0;
        for (int falls = 0; falls < 2; falls++)
            for (float y = game.Scene.MainBlock.localPosition.y; game.Scene.MainBlock.localPosition.y == y; frames += falls)
                Engine.Frame();
        return frames;
    }

    [Fact]
    public void AFullField_EndsTheGame_AndEscapeGoesToTheMenu()
    {
        using var game = Played();
        // Ten drops into column 3 stack ten blocks, as many as the field's rows, so the field is
        // full.
        game.Do("tap OnPlayButton\nwait 0.6\n" + string.Concat(System.Linq.Enumerable.Repeat(DropAt(3), 10)) + "wait 1");
        Assert.Equal(EGameState.GameOver, game.State);
        Assert.Equal(0, Pref("SaveIsAvailable"));
        game.Do("key Escape\nwait 1");
        Assert.Equal(EGameState.Menu, game.State);
    }

    [Fact]
    public void BeatingTheBest_PlaysTheRecordSoundBlinks_AndIsKept()
    {
        using var game = Played(false, "BestScore=1");
        game.Do("tap OnPlayButton\nwait 0.6\n" + FillRow() + FillRow());
        // Two full rows give a score of 2, which beats the stored best of 1.
        Assert.True(Obj("Sound 7").GetComponent<AudioSource>().isPlaying);
        Assert.True(Obj("CrownBestScore").GetComponent<BlinkSprite>().enabled);
        Assert.True(Obj("CameraShareButton").GetComponent<BlinkSprite>().enabled);
        Assert.Equal(2, Pref("BestScore"));
        using var again = game.Restart();
        Assert.Contains("best: 2", again.Do(""));
    }

    [Fact]
    public void TheMainBlock_PicksUpTheCoin_TheCoinsAreKept_AndNoCoinIsPlacedWhileItFlies()
    {
        using var game = Played();
        var screen = game.Do("tap OnPlayButton\nwait 0.6");
        // Blocks are dropped into columns 0 to 5 in turn until a '$' coin appears on the screen.
        for (int drop = 0; Column(screen, '$') < 0; drop++)
            screen = game.Do(DropAt(drop % 6));
        // Removing the drop key from DropAt's script only moves the block over the coin's column,
        // so the block falls onto the coin by itself.
        game.Do(DropAt(Column(screen, '$')).Replace("key DownArrow\n", ""));
        // Frames run until the coin's alpha tween starts, up to a limit of 500.
        for (int frame = 0; frame < 500 && !Obj("Coin").GetComponent<TweenAlpha>().enabled; frame++)
            Engine.Frame();
        int drops = 0;
        do screen = game.Do(DropAt(drops % 6));
        while ((screen.Contains("coins: 0") || Column(screen, '$') < 0) && ++drops < 40);
        Assert.True(drops < 40);
        Assert.Contains("coins: 1", screen);
        Assert.Equal(1, Pref("Coins"));
        using var again = game.Restart();
        Assert.Contains("coins: 1", again.Do(""));
    }
}
