/*
 * Covers the panel layer: the ad plugin's start-up and thirty-minute re-init, panel loading and
 * caching by UIManager, and the car upgrade panel. For the upgrade panel it checks the level
 * labels, the level cap, the channel-dependent free button, the diamond price and the video path.
 * Each test starts on a fresh scene from SceneTest and reads results from panel widgets, GameData
 * and the captured output.
 */
using BelviNia.EvviTec.Ads;
using BelviNia.SDKPlugin.DataAccess.AutoJson;
using TJ.DevKit;
using UnityEngine;
using Xunit;

public class PanelTests : SceneTest
{
    /// <summary>
    /// Fetches the upgrade panel through a new UIManager and fills it for a car at level that gains
    /// levelUp levels. It then runs half a second so the opening animation ends before the test
    /// reads the panel.
    /// </summary>
    private UpgradeCarPanel OpenUpgrade(int level, int levelUp)
    {
        UpgradeCarPanel panel = (UpgradeCarPanel)new UIManager().GetPanel(PanelType.UpgradeCarPanel);
        panel.SetCar(level, levelUp);
        Engine.Run(0.5f);
        return panel;
    }

    /// <summary>
    /// Level text on the car of the most recently created slot, which is where an accepted upgrade
    /// lands.
    /// </summary>
    private string SlotLevel
    {
        get { return SlotPanel.Instance.currentCreateSlot.carItemUI.levelTxt.text; }
    }

    [Fact]
    public void AdPluginStartsOnceAndAgainAfterThirtyMinutes()
    {
        WuganAds ads = new WuganAds();
        // A second Init is ignored: the plugin object is built once and the analytics session
        // started once, and its init runs again only when 1800 seconds have passed, logging a
        // re-init event.
        ads.Init();
        ads.Init();
        Assert.Equal(1, Count("[java] new com.wugan.Main()"));
        Assert.Equal(1, Count("[TJSDK] Reyun started, key YOUR_REYUN_APP_KEY"));
        Engine.Run(1799f);
        Assert.Equal(1, Count("[java] com.wugan.Main.init()"));
        Engine.Run(1f);
        Assert.Equal(2, Count("[java] com.wugan.Main.init()"));
        Assert.Contains("[TJSDK] Reyun event Wugan Reinit", Output);
    }

    [Fact]
    public void PanelsLoadUnderTheCanvasOncePerType()
    {
        UIManager ui = new UIManager();
        Assert.False(ui.IsGetPanel(PanelType.UpgradeCarPanel));
        // A panel is instantiated under Canvas/Panel on the first request and cached per type, so
        // a repeat request returns the same object.
        BasePanel panel = ui.GetPanel(PanelType.UpgradeCarPanel);
        Assert.IsType<UpgradeCarPanel>(panel);
        Assert.Same(GameObject.Find("Canvas/Panel/UpgradeCarPanel(Clone)"), panel.gameObject);
        Assert.Same(panel, ui.GetPanel(PanelType.UpgradeCarPanel));
        Assert.True(ui.IsGetPanel(PanelType.UpgradeCarPanel));
        Assert.False(ui.IsGetPanel(PanelType.MainPanel));

        // After a reload the cached panel belongs to the old scene; the same UIManager
        // instantiates a new one under the new canvas.
        Program.LoadScene();
        BasePanel reloaded = ui.GetPanel(PanelType.UpgradeCarPanel);
        Assert.NotSame(panel, reloaded);
        Assert.Same(GameObject.Find("Canvas/Panel/UpgradeCarPanel(Clone)"), reloaded.gameObject);
    }

    [Fact]
    public void UpgradeOfferShowsBothCarsAndCloses()
    {
        UpgradeCarPanel panel = OpenUpgrade(3, 2);
        // Level 3 gaining 2 shows Lv.3 beside Lv.5 with the level-5 car sprite, and opening plays
        // the level-up sound.
        Assert.Equal("Lv.3", panel.CarNameTxt.text);
        Assert.Equal("Lv.5", panel.CarNameTxt2.text);
        Assert.Equal("Car/car5", panel.carImage2.sprite.name);
        Assert.True(panel.freeBtn.gameObject.activeSelf);
        Assert.Equal(Vector3.one, panel.panelRoot.localScale);
        Assert.Contains("[speaker] Sound/level_up at volume 1", Output);

        panel.closeBtn.onClick.Invoke();
        Engine.Run(0.5f);
        Assert.False(panel.gameObject.activeSelf);
        // Once closed, the arrow's alpha stops changing, so its animation ends with the panel.
        float arrowAlpha = panel.arrorImage.color.a;
        Engine.Run(0.25f);
        Assert.Equal(arrowAlpha, panel.arrorImage.color.a);
    }

    [Fact]
    public void UpgradeOfferCapsAtFiftyAndShowsTheFreeButtonByChannel()
    {
        // 49 plus 3 would be 52, but the target is capped at Lv.50.
        UpgradeCarPanel panel = OpenUpgrade(49, 3);
        Assert.Equal("Lv.50", panel.CarNameTxt2.text);
        // With the SDK's adOpen off the free button is hidden on the default channel, yet the
        // channel set next shows it even so.
        TJCfg.adOpen = false;
        panel.SetCar(3, 1);
        Assert.False(panel.freeBtn.gameObject.activeSelf);
        TJApp.channel = "oppo";
        panel.SetCar(3, 1);
        Assert.True(panel.freeBtn.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradeForDiamonds()
    {
        // The upgrade costs 5 diamonds: with 4 it refuses with a tip and leaves the panel open.
        // With 7 it spends 5, leaving 2, puts the car at Lv.5 in a slot, plays an effect and
        // closes.
        GameData.Instance.diamondsNum = 4m;
        UpgradeCarPanel panel = OpenUpgrade(3, 2);
        panel.rewardBtn.onClick.Invoke();
        Assert.Equal(4m, GameData.Instance.diamondsNum);
        Assert.Equal("钻石不足", adManager.tipsTxt.text);
        Assert.True(panel.gameObject.activeSelf);

        GameData.Instance.diamondsNum = 7m;
        panel.rewardBtn.onClick.Invoke();
        Engine.Run(0.5f);
        Assert.Equal(2m, GameData.Instance.diamondsNum);
        Assert.Equal("Lv.5", SlotLevel);
        Assert.Contains("[screen] effect plays", Output);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradeForAVideo()
    {
        UpgradeCarPanel panel = OpenUpgrade(3, 2);
        // The free button plays a reward video and applies the same upgrade without spending
        // diamonds.
        panel.freeBtn.onClick.Invoke();
        Engine.Run(0.5f);
        Assert.Contains("[TJSDK] reward video shown", Output);
        Assert.Equal("Lv.5", SlotLevel);
        Assert.Equal(0m, GameData.Instance.diamondsNum);
        Assert.False(panel.gameObject.activeSelf);
    }
}
