/*
 * Tests of purchases, ads, the leaderboard, outside links and native sharing, checked against
 * lines the game prints, such as "billing:", "ad:", "dialog:", "share sheet:".
 * AndroidInAppPurchaseManager.Client is static. A test that sets StorePays to true therefore
 * restores it and the inventory in finally, so the paid state doesn't reach later tests. Tests
 * that tap OnDebugGameOver start with Played(true), because the pause tests show that the button
 * only ends a round in a test build.
 */
using Tetris;
using UnityEngine;
using Xunit;
using static Game;

public class ServiceTests
{
    [Fact]
    public void RemovingAdsAndRestoring_AreUnpaid_AndTheAdsStay()
    {
        using var game = Played();
        var printed = game.Do("tap OnRemoveAds\ntap OnRestorePurshase");
        // Splitting by the message and subtracting one counts how often it appears: 2, one for
        // each tap.
        Assert.Equal(2, printed.Split("billing: noads is not paid").Length - 1);
        Assert.True(Obj("RemoveAdsButton").activeSelf);
        Assert.False(IAPController.NoAdsPurchased);
        Assert.Contains("ad: interstitial", game.Do("tap OnPlayButton\nwait 0.6\ntap OnPause"));
    }

    [Fact]
    public void APaidPurchase_HidesTheButtonsAndStopsInterstitials_AlsoAfterARestart()
    {
        using var game = Played();
        try
        {
            AndroidInAppPurchaseManager.Client.StorePays = true;
            Assert.Contains("billing: noads is paid", game.Do("tap OnRemoveAds"));
            Assert.False(Obj("RemoveAdsButton").activeSelf || Obj("RestorePurchaseButton").activeSelf);
            Assert.DoesNotContain("ad: interstitial", game.Do("tap OnPlayButton\nwait 0.6\ntap OnPause"));
        }
        finally
        {
            AndroidInAppPurchaseManager.Client.StorePays = false;
            // A fresh AndroidInventory drops the purchase the store just recorded.
            AndroidInAppPurchaseManager.Client.Inventory = new AndroidInventory();
        }
        // The restart comes after the client is reset, so the hidden button and the missing
        // interstitial must come from what the first run stored.
        using var again = game.Restart();
        Assert.False(Obj("RemoveAdsButton").activeSelf);
        Assert.DoesNotContain("ad: interstitial", again.Do("tap OnPlayButton\nwait 0.6\ntap OnPause"));
    }

    [Fact]
    public void EveryThirdGameOver_ShowsAnInterstitial_AndAWatchedVideoStartsTheCountAgain()
    {
        using var game = Played(true);
        const string gameOver = "tap OnPlayButton\nwait 0.6\ntap OnDebugGameOver\nwait 1\ntap OnReset\nwait 1.5\n";
        // The first two game overs show no interstitial.
        Assert.DoesNotContain("ad: interstitial", game.Do(gameOver + gameOver));
        // The third game over shows one.
        Assert.Contains("ad: interstitial", game.Do(gameOver));
        // Game overs four and five follow. The fifth watches a rewarded video first, with "dialog
        // yes" answering the video prompt.
        game.Do(gameOver + gameOver.Replace("tap OnReset", "tap ShowVideoReward\ndialog yes\nwait 3\ntap OnReset"));
        // The sixth game over shows no interstitial, because the watched video restarted the count
        // of three.
        Assert.DoesNotContain("ad: interstitial", game.Do(gameOver));
    }

    [Fact]
    public void TheLeaderboard_SignsInAndShowsTheBestSubmittedAtTheLastReset()
    {
        using var game = Played(true, "BestScore=5");
        var printed = game.Do("tap OnLeaderboard");
        Assert.Contains("sign-in: Player signs in", printed);
        Assert.Contains("leaderboard: no scores yet", printed);
        game.Do("tap OnPlayButton\nwait 0.6\ntap OnDebugGameOver\nwait 1\ntap OnReset\nwait 1.5");
        // The reset after the debug game over submitted the stored best of 5, which the
        // leaderboard now shows.
        Assert.Contains("leaderboard: leaderboard_test best 5", game.Do("tap OnLeaderboard"));
    }

    [Fact]
    public void Facebook_AsksFirst_YesOpensThePage_NoOpensNothing()
    {
        using var game = new Game();
        Assert.Contains("dialog: Facebook | Open our Facebook page?", game.Do("tap OnFacebook"));
        Assert.DoesNotContain("open URL", game.Do("dialog no"));
        game.Do("tap OnFacebook");
        Assert.Contains("open URL: fb://facewebmodal/f?href=https://www.facebook.com/example.publisher", game.Do("dialog yes"));
    }

    [Fact]
    public void RateAndOtherGames_OpenTheirStorePages()
    {
        using var game = new Game();
        Assert.Contains("rating page: https://play.google.com/store/apps/details?id=com.example.tetris", game.Do("tap OnRateApp"));
        Assert.Contains("store page: https://play.google.com/store/apps/details?id=com.example.hop", game.Do("tap OnOpenOtherGameHop"));
        Assert.Contains("store page: https://play.google.com/store/apps/details?id=com.example.turn", game.Do("tap OnOpenOtherGameTurn"));
    }

    [Fact]
    public void Sharing_SendsTheLocalisedTextWithScoreAndLink_AndTheScreenshot()
    {
        using var game = Played();
        game.Do("tap OnPlayButton\nwait 0.6\n" + FillRow() + "tap OnPause");
        // One full row gives a score of 1, which the share text carries.
        Assert.Contains("share sheet: TURN | I scored 1 points! Can you beat me? https://play.google.com/store/apps/details?id=com.example.tetris | image 1080x1920",
            game.Do("tap OnShare"));
        // ShareMedia is called directly, outside any script. Its output appears in the next
        // Do(""), and without a screenshot it is sent with no image.
        NativeAndroid.Instance.ShareMedia(null, false);
        Assert.Contains("share sheet: TURN | I got a new skin! https://play.google.com/store/apps/details?id=com.example.tetris | no image", game.Do(""));
    }

    [Fact]
    public void ANativeMessage_ShowsTheLocalisedTextOfItsKey()
    {
        using var game = new Game(language: "French");
        NativeAndroid.Instance.OpenMessage("NoConnection");
        // The key NoConnection is shown as the French text because the Game was created with
        // language French.
        Assert.Contains("message: Pas de connexion. Réessayez plus tard.", game.Do(""));
    }
}
