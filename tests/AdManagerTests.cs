/*
 * Drives the ad manager of a freshly loaded scene through its rating prompt, redeem codes,
 * interstitial, reward video, banner, cross-promotion icon, analytics and tips. Each behaviour is
 * checked through saved PlayerPrefs, GameData and the lines printed to the captured output. Every
 * test inherits a clean scene from SceneTest. Tests that reload with Program.LoadScene reassign
 * adManager so later calls reach the new scene, while saved PlayerPrefs carry over into it.
 */
using System;
using System.Linq;
using BelviNia.SDKPlugin.DataAccess.AutoJson;
using TJ.DevKit;
using UnityEngine;
using Xunit;

public class AdManagerTests : SceneTest
{
    /// <summary>
    /// True while the rating panel's GameObject is active; the prompt counts as shown by this flag
    /// alone, not by its scale.
    /// </summary>
    private bool PromptShown
    {
        get { return adManager.commitPanel.gameObject.activeSelf; }
    }

    /// <summary>
    /// Each EnableCommentPanel call stands for one finished game, so PlayGames(4) on a fresh scene
    /// reaches the fourth game, which opens the prompt.
    /// </summary>
    private void PlayGames(int games)
    {
        for (int i = 0; i < games; i++)
        {
            adManager.EnableCommentPanel();
        }
    }

    [Fact]
    public void RatingPromptOpensOnTheFourthGame()
    {
        PlayGames(3);
        Assert.False(PromptShown);
        PlayGames(1);
        // The half second lets the opening animation finish, after which the backdrop has grown to
        // full scale.
        Engine.Run(0.5f);
        Assert.True(PromptShown);
        Assert.Equal(Vector3.one, adManager.commitBg.localScale);
    }

    [Fact]
    public void RatingPromptIsHeldBackByChannelSwitchesAndRating()
    {
        // Games played on this channel, with comments switched off, or with ads switched off are
        // all ignored; only the last four, with every switch on, open the prompt.
        TJApp.channel = "4399";
        PlayGames(4);
        TJApp.channel = "vivo";
        adManager.isOpenComment = false;
        PlayGames(4);
        adManager.isOpenComment = true;
        adManager.isOpenAd = false;
        PlayGames(4);
        Assert.False(PromptShown);
        // None of those games counted.
        adManager.isOpenAd = true;
        PlayGames(4);
        Assert.True(PromptShown);

        // A saved Comment flag of 1 marks the game as rated, and after a reload even eight games
        // leave the prompt closed.
        PlayerPrefs.SetInt("Comment", 1);
        adManager = Program.LoadScene();
        PlayGames(8);
        Assert.False(PromptShown);
    }

    [Fact]
    public void RatingTheGameRewardsAndEndsThePrompt()
    {
        PlayGames(4);
        // Rating opens the rating page for the current channel, grants 5 diamonds with a tip and a
        // burst of 10 particles, and closes the prompt.
        adManager.CommitBtnClick();
        Engine.Run(0.5f);
        Assert.Contains("[TJSDK] rating page opened: vivo", Output);
        Assert.Equal(5m, GameData.Instance.diamondsNum);
        Assert.Equal("恭喜获得5钻石", adManager.tipsTxt.text);
        Assert.Contains("[screen] diamondParticle emits 10", Output);
        Assert.False(PromptShown);

        // Even with the dismissal date moved back to an earlier day, a rated game keeps the prompt
        // closed after a reload.
        PlayerPrefs.SetString("CommentTime", "2020,1,1");
        adManager = Program.LoadScene();
        PlayGames(8);
        Assert.False(PromptShown);
    }

    [Fact]
    public void DismissedPromptWaitsForTomorrow()
    {
        PlayGames(4);
        // Closing without rating saves today's date in CommentTime as year, month and day joined
        // by commas with no zero padding, and no number of games that day, before or after a
        // reload, opens the prompt again.
        adManager.CommitPanelCloseClick();
        Engine.Run(0.5f);
        Assert.False(PromptShown);
        PlayGames(4);
        adManager = Program.LoadScene();
        PlayGames(4);
        Assert.False(PromptShown);
        Assert.Equal(DateTime.Now.Year + "," + DateTime.Now.Month + "," + DateTime.Now.Day, PlayerPrefs.GetString("CommentTime"));
    }

    [Fact]
    public void DismissalOfAnEarlierDayIsClearedOnStart()
    {
        // A dismissal dated an earlier day has its TodayIsComment flag reset to 0 when the scene
        // loads, so four games open the prompt again.
        PlayerPrefs.SetString("CommentTime", "2020,1,1");
        PlayerPrefs.SetInt("TodayIsComment", 1);
        adManager = Program.LoadScene();
        Assert.Equal(0, PlayerPrefs.GetInt("TodayIsComment"));
        PlayGames(4);
        Assert.True(PromptShown);
    }

    [Fact]
    public void RedeemingACodeRewardsIt()
    {
        // Opening the redeem panel clears any earlier text in the input, and within half a second
        // the panel's backdrop scales to one.
        adManager.redeemInput.text = "old";
        adManager.RedeemOpenBtnClick();
        Assert.Equal("", adManager.redeemInput.text);
        Engine.Run(0.5f);
        Assert.True(adManager.redeemPanel.gameObject.activeSelf);
        Assert.Equal(Vector3.one, adManager.redeemBg.localScale);

        // A valid code starting with A grants 500 coins, plays the coin effect and saves REDEEM as
        // ynn: one character per code letter A, B and C, with y marking a used letter.
        adManager.redeemInput.text = "AHCRXS000123";
        adManager.RedeemBtnClick();
        Assert.Equal("恭喜获得500镑", adManager.tipsTxt.text);
        Assert.Contains("[screen] coinEffect plays", Output);
        Assert.Equal("ynn", PlayerPrefs.GetString("REDEEM"));
        Assert.Equal(500d, GameData.Instance.coinNum);

        adManager.RedeemPanelCloseClick();
        Engine.Run(0.5f);
        Assert.False(adManager.redeemPanel.gameObject.activeSelf);
    }

    [Fact]
    public void RedeemCodeRules()
    {
        // A code must be 12 characters ending in six digits, so 11 characters or a letter in the
        // number is rejected with the tip asserted here; a number of 000000 and a first letter of
        // D are also rejected.
        Assert.False(adManager.RedeemCode("AHCRXS00012"));
        Assert.Equal("无效的兑换码", adManager.tipsTxt.text);
        Assert.False(adManager.RedeemCode("AHCRXS00012X"));
        Assert.False(adManager.RedeemCode("AHCRXS000000"));
        Assert.False(adManager.RedeemCode("DHCRXS000001"));
        Assert.True(adManager.RedeemCode("AHCRXS999999"));
        // Each first letter redeems once: a second A code fails whatever its number, while a B
        // code still succeeds.
        Assert.False(adManager.RedeemCode("AHCRXS000001"));
        Assert.True(adManager.RedeemCode("BHCRXS000001"));

        // Used letters are read back from PlayerPrefs after a reload, so B stays spent and C
        // completes yyy.
        adManager = Program.LoadScene();
        Assert.False(adManager.RedeemCode("BHCRXS000002"));
        Assert.True(adManager.RedeemCode("CHCRXS000001"));
        Assert.Equal("yyy", PlayerPrefs.GetString("REDEEM"));
    }

    [Fact]
    public void InterstitialShowsOnMeizuOnly()
    {
        // On the default channel the interstitial prints nothing; only on the channel set next
        // does it show once.
        adManager.ShowInsert();
        Assert.Equal(0, Count("interstitial"));
        TJApp.channel = "meizu";
        adManager.ShowInsert();
        Assert.Equal(1, Count("[TJSDK] interstitial ad shown"));
    }

    [Fact]
    public void RewardVideoRunsTheActionOnTheReward()
    {
        int missions = 0;
        bool rewarded = false;
        // The reward path both runs the passed action and raises event_updatemission, whose int
        // arguments add up to 2 here.
        GameController.EventDispatcher.AddEventListener<int>("event_updatemission", n => missions += n);
        adManager.ShowIncent(() => rewarded = true);
        Assert.True(rewarded);
        Assert.Equal(2, missions);
        Assert.Contains("[TJSDK] reward video shown, extraAd False", Output);
    }

    [Fact]
    public void RewardVideoExtraAdAndNoAdReady()
    {
        TJApp.channel = "meizu";
        // On this channel a call with no arguments asks for the extra ad, while passing true as
        // the second argument turns it off.
        adManager.ShowIncent();
        Assert.Equal(1, Count("extraAd True"));
        adManager.ShowIncent(null, true);
        Assert.Equal(1, Count("extraAd False"));

        bool rewarded = false;
        // With no reward video ready the action is not run and the SDK shows a toast instead.
        TJAds.rewardReady = false;
        adManager.ShowIncent(() => rewarded = true);
        Assert.False(rewarded);
        Assert.Contains("[TJSDK] toast: 暂无广告，请稍后尝试", Output);
    }

    [Fact]
    public void BannerShowsAfterThreeSecondsAndRepeatsUntilClosed()
    {
        TJApp.channel = "huawei";
        // The first banner waits 3 seconds: none after 2.9, one after 3.1. The next shows between
        // 65.9 and 66.1 seconds, and after CloseBanner none appear over 70 seconds while the
        // banner is removed once.
        adManager.ShowBanner();
        Engine.Run(2.9f);
        Assert.Equal(0, Count("[TJSDK] banner shown at Middle_Bottom"));
        Engine.Run(0.2f);
        Assert.Equal(1, Count("[TJSDK] banner shown at Middle_Bottom"));
        Engine.Run(62.8f);
        Assert.Equal(1, Count("[TJSDK] banner shown at Middle_Bottom"));
        Engine.Run(0.2f);
        Assert.Equal(2, Count("[TJSDK] banner shown at Middle_Bottom"));
        adManager.CloseBanner();
        Engine.Run(70f);
        Assert.Equal(2, Count("[TJSDK] banner shown"));
        Assert.Equal(1, Count("[TJSDK] banner removed"));
    }

    [Fact]
    public void BannerAndIconKeepToTheirChannelsAndSwitches()
    {
        // Neither the default channel nor a channel with ads switched off on the manager prints
        // any banner line within 4 seconds.
        adManager.ShowBanner();
        TJApp.channel = "oppo";
        adManager.isOpenAd = false;
        adManager.ShowBanner();
        Engine.Run(4f);
        Assert.Equal(0, Count("[TJSDK] banner"));

        adManager.isOpenAd = true;
        // The icon stays hidden on both channels in this loop, shows on the next one, and hides
        // again once the SDK's adOpen setting is false.
        foreach (string channel in new[] { "vivo", "4399" })
        {
            TJApp.channel = channel;
            adManager.ActiveHuTui();
            Assert.False(adManager.hutuiImg.gameObject.activeSelf);
        }
        TJApp.channel = "oppo";
        adManager.ActiveHuTui();
        Assert.True(adManager.hutuiImg.gameObject.activeSelf);
        TJCfg.adOpen = false;
        adManager.ActiveHuTui();
        Assert.False(adManager.hutuiImg.gameObject.activeSelf);
    }

    [Fact]
    public void CrossPromotionIconShowsOpensAndHides()
    {
        TJApp.channel = "oppo";
        // The icon appears 3 seconds after the call with the SDK's icon sprite; clicking it opens
        // a market link, and closing hides it and refreshes the icon.
        adManager.WaitTimeToActiveHuTui();
        Engine.Run(2.9f);
        Assert.False(adManager.hutuiImg.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.True(adManager.hutuiImg.gameObject.activeSelf);
        Assert.Equal("TJSDK/icon", adManager.hutuiImg.sprite.name);
        adManager.ShowHuTui();
        Assert.Contains("[TJSDK] link opened: market://", Output);
        adManager.CloseHuTui();
        Assert.False(adManager.hutuiImg.gameObject.activeSelf);
        Assert.Contains("[TJSDK] icon refreshed", Output);
    }

    [Fact]
    public void AnalyticsReachTheSdk()
    {
        MrAdManager.LevelStart("3");
        MrAdManager.LevelFinish("3");
        MrAdManager.LevelFail("4");
        MrAdManager.Event("shop", "item", "car");
        MrAdManager.Event("open");
        string[] sent = Output.Split(Environment.NewLine).Where(line => line.StartsWith("[TJSDK] analytics")).ToArray();
        // Substring(18) strips the 18-character prefix made of [TJSDK], a space, analytics and a
        // space, leaving each event as logged, with a key and value joined by =.
        Assert.Equal(new[] { "LevelStart 3", "LevelFinish 3", "LevelFail 4", "Event shop item=car", "Event open" }, sent.Select(line => line.Substring(18)));
    }

    [Fact]
    public void TipShowsFadesAndHidesAndDropsTipsMeanwhile()
    {
        // A tip stays fully opaque for its first second, fades over the next half, and is hidden
        // by the two-second mark; a tip requested meanwhile is dropped rather than queued, while
        // one requested after hiding shows at once at full alpha.
        adManager.ShowTips("a");
        Engine.Run(1f);
        Assert.Equal(1f, adManager.tipsTxt.color.a);
        adManager.ShowTips("b");
        Assert.Equal("a", adManager.tipsTxt.text);
        Engine.Run(0.5f);
        Assert.InRange(adManager.tipsTxt.color.a, 0.01f, 0.99f);
        Assert.True(adManager.tipsTxt.gameObject.activeSelf);
        Engine.Run(0.5f);
        Assert.False(adManager.tipsTxt.gameObject.activeSelf);
        adManager.ShowTips("c");
        Assert.Equal("c", adManager.tipsTxt.text);
        Assert.Equal(1f, adManager.tipsTxt.color.a);

        // The coin effect also plays its sound at volume 1.
        adManager.PlayerCoinEffect();
        Assert.Contains("[screen] coinEffect plays", Output);
        Assert.Contains("[speaker] Sound/umenucl01 at volume 1", Output);
    }
}
