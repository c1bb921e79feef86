/*
 * Drives the ad-related UI for a Unity scene: a once-a-day rating prompt, a redemption code screen
 * with three slots, interstitial, rewarded and banner ads, a cross-promotion icon, static
 * analytics wrappers and a shared fading tip text. Awake sets the static Instance and loads saved
 * state from PlayerPrefs: the redeem flags string, the comment flag and the comment date.
 * SetHadActiveComment turns that date into a TodayIsComment flag, which IsCanComment reads later.
 * Most ad and prompt paths return early when isOpenAd is false, and several branch on the channel
 * string from TJApp. Rewards update GameData, dispatch event_updatecoin and report through
 * ShowTips, which ignores new text while a tip is still playing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using BelviNia.EvviTec.TJMiniAd;
using DG.Tweening;
using TJ.DevKit;
using BelviNia.SDKPlugin.DataAccess.AutoJson;
using BelviNia.Rate;

public class MrAdManager : MonoBehaviour
{
    public MrQianDao qiandaoScript;

    public Text tipsTxt;
    /// <summary>
    /// Assigned only in Awake, so other scripts can use Instance only after this component's Awake
    /// has run.
    /// </summary>
    public static MrAdManager Instance;

    //是否开启广告栏
    public bool isOpenAd;


    #region 弹出好评榜
    public RectTransform commitPanel;
    public RectTransform commitBg;



    #endregion
    #region 兑换码

    public RectTransform redeemPanel;
    public RectTransform redeemBg;
    public InputField redeemInput;
    /// <summary>
    /// Holds one single-character flag per redemption slot, split from the saved REDEEM string. "n"
    /// means the slot is unused and "y" means it has been redeemed; RedeemCode reads slots 0 to 2.
    /// </summary>
    string[] redeemType;

    #endregion
    /// <summary>
    /// Stays 0 until CommentToChannel runs, then becomes 1 and is saved under "Comment". While it
    /// is 1, EnableCommentPanel never opens the prompt.
    /// </summary>
    private int isCommented;
    /// <summary>
    /// Lives in memory only, so it restarts at 0 on every launch.
    /// </summary>
    private int gameTimes;
    private int insertGameTimes;
    /// <summary>
    /// "-" means the prompt was never closed. Otherwise it holds the year, month and day joined by
    /// commas, as written by RecordCommentTime.
    /// </summary>
    private string commentTime = "-";


    //定义一个数据对象
    TJDataItem iconDataItem;

    [Header("互推icon")]
    //互推icon        
    public Image hutuiImg;

    [Header("互推广告开关")]
    public bool isOpenComment = true;


    public ParticleSystem coinEffect;
    Coroutine bannerCoroutine;
    string redeemFile = "";

    /// <summary>
    /// Built once on the first ShowTips call and kept alive with SetAutoKill(false), so every later
    /// tip can restart it.
    /// </summary>
    Sequence tipsSequence;

    void Awake()
    {
        Instance = this;

        // With no saved value all three slots start as unused "nnn". The length of the saved
        // string sets how many flags exist.
        if (PlayerPrefs.HasKey("REDEEM"))
        {
            redeemFile = PlayerPrefs.GetString("REDEEM");
        }
        else
        {
            redeemFile = "nnn";
        }

        // Each character becomes its own element, so "nyn" yields "n", "y" and "n".
        redeemType = new string[redeemFile.Length];
        for (int i = 0; i < redeemType.Length; i++)
        {
            redeemType[i] = redeemFile.Substring(i, 1);
        }

        // With no saved key, isCommented keeps its default of 0.
        if (PlayerPrefs.HasKey("Comment"))
        {
            isCommented = PlayerPrefs.GetInt("Comment");
        }

        // Loads commentTime and refreshes TodayIsComment before any EnableCommentPanel call reads
        // them through IsCanComment.
        SetHadActiveComment();

        Debug.Log(TJSDKBase.Instance);
        Debug.Log(TJDK.GO);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region 好评

    //插屏动画结束后调用
    public void EnableCommentPanel()
    {
        // One channel value and a cleared isOpenComment both skip the counting, so those calls
        // leave gameTimes unchanged.
        if(TJApp.channel == "4399")
        {
            return;
        }

        if(!isOpenComment)
        {
            return;
        }

        if (isOpenAd)
        {
            // Only calls made while the player has not rated and IsCanComment allows it are
            // counted. Starting from 0, the fourth such call opens the panel and resets the
            // counter.
            if (isCommented == 0 && IsCanComment())
            {
                gameTimes += 1;

                if (gameTimes >= 4)
                {
                    CommitMainBtnClick();
                    gameTimes = 0;
                }
            }
        }
    }

    void CommitMainBtnClick()
    {
        // If TJCfg.adOpen is false nothing is shown, but EnableCommentPanel still resets gameTimes
        // to 0 after this returns.
        if (TJCfg.adOpen)
        {
            // Starting from scale zero lets the OutBack tween pop the dialog in over 0.3 s once
            // the panel is active.
            commitBg.localScale = Vector3.zero;
            commitPanel.gameObject.SetActive(true);

            commitBg.DOScale(1, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
            {
            });
        }
    }

    /// <summary>
    /// Plays the click sound and hands all rating work, including closing the panel, to
    /// CommentToChannel.
    /// </summary>
    public void CommitBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01", 1);

        CommentToChannel();
    }

    public void CommitPanelCloseClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01", 1);

        commitBg.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            commitPanel.gameObject.SetActive(false);
        });

        // Closing without rating stores today's date and sets TodayIsComment, so IsCanComment
        // refuses the prompt for the rest of the session.
        RecordCommentTime();
    }

    //跳转给渠道好评
    public void CommentToChannel()
    {
        // With ads off nothing happens: no rating call, no reward, and the panel stays open.
        if (!isOpenAd)
        {
            return;
        }

        // Maps the channel string to its RateApp.Channel value. An unmatched channel skips the
        // store call but still reaches the reward below.
        switch(TJApp.channel)
        {
            case "oppo":
                TJSDKBase.Instance.RateGame(RateApp.Channel.oppo);
            break;

            case "xiaomi":
                TJSDKBase.Instance.RateGame(RateApp.Channel.xiaomi);
            break;

            case "lenovo":
                TJSDKBase.Instance.RateGame(RateApp.Channel.lenovo);
            break;

            case "baidu":
                TJSDKBase.Instance.RateGame(RateApp.Channel.baidu);
            break;

            case "4399":
                TJSDKBase.Instance.RateGame(RateApp.Channel.m4399);
            break;

            case "vivo":
                TJSDKBase.Instance.RateGame(RateApp.Channel.vivo);
            break;

            case "qihoo360":
                TJSDKBase.Instance.RateGame(RateApp.Channel.qihoo);
            break;

            case "jiuyou":
                TJSDKBase.Instance.RateGame(RateApp.Channel.jiuyou);
            break;

            case "haoyou":
                TJSDKBase.Instance.RateGame(RateApp.Channel.haoyou);
            break;

            case "meizu":
                TJSDKBase.Instance.RateGame(RateApp.Channel.meizu);
            break;

            case "taptap":
                TJSDKBase.Instance.RateGame(RateApp.Channel.taptap);
            break;
        }

        // Saving 1 under "Comment" makes Awake load isCommented as 1 on later launches, which
        // keeps EnableCommentPanel from counting again.
        isCommented = 1;
        PlayerPrefs.SetInt("Comment", isCommented);

        Debug.Log("好评奖励 200金币 10生命");

        // Grants 5 diamonds. The tip, the panel close and the currency effect follow whichever
        // channel branch ran.
        GameData.Instance.diamondsNum += 5;

        ShowTips("恭喜获得5钻石");
        commitBg.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            commitPanel.gameObject.SetActive(false);
        });

        GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 10, commitBg.position);
    }

    //记录评论时间
    public void RecordCommentTime()
    {
        // Writes the date without zero padding. IsCanComment and SetHadActiveComment split it on
        // commas and parse the parts back into three ints.
        commentTime = DateTime.Now.Year + "," + DateTime.Now.Month + "," + DateTime.Now.Day;

        PlayerPrefs.SetString("CommentTime", commentTime);

        // Marks today as used. The flag goes back to 0 only when SetHadActiveComment finds a later
        // date on a later launch.
        PlayerPrefs.SetInt("TodayIsComment", 1);
    }

    //获取是否还可以弹出好评
    bool IsCanComment()
    {
        // With no recorded date the prompt is allowed and nothing is parsed.
        if (commentTime == "-")
        {
            return true;
        }
        string[] date = this.commentTime.Split(',');
        int year = int.Parse(date[0]);
        int month = int.Parse(date[1]);
        int day = int.Parse(date[2]);

        // When the flag is 1, the method returns false without comparing dates. Otherwise each
        // field is compared on its own: a greater year, then month, then day than the stored value
        // returns true. For example, with the same year and month, a stored day of 5 and today's
        // day of 6 gives true.
        if (PlayerPrefs.GetInt("TodayIsComment") == 0)
        {
            if (DateTime.Now.Year > year)
            {
                return true;
            }
            else if (DateTime.Now.Month > month)
            {
                return true;
            }
            else if (DateTime.Now.Day > day)
            {
                return true;
            }
        }
        
        Debug.Log("今天已弹出过评论");

        return false;
    }

    /// <summary>
    /// Recomputes TodayIsComment at startup: 0 when no date is stored or the current year, month or
    /// day is greater than the stored one, otherwise 1.
    /// </summary>
    void SetHadActiveComment()
    {
        if (PlayerPrefs.HasKey("CommentTime"))
        {
            commentTime = PlayerPrefs.GetString("CommentTime");
        }
        else
        {
            commentTime = "-";
        }

        if (commentTime == "-")
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);
            return;
        }

        string[] date = this.commentTime.Split(',');
        int year = int.Parse(date[0]);
        int month = int.Parse(date[1]);
        int day = int.Parse(date[2]);

        if (DateTime.Now.Year > year)
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);
            return;
        }
        
        if (DateTime.Now.Month > month)
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);
            return;
        }

        if (DateTime.Now.Day > day)
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);
            return;
        }

        PlayerPrefs.SetInt("TodayIsComment", 1);
    }

    #endregion

    #region 兑换码
    /// <summary>
    /// 兑换码功能，返回兑换成功或失败
    /// </summary>
    /// <returns></returns>
    public bool RedeemCode(string codeStr)
    {
        // Any length other than 12 is rejected before slicing, which keeps both Substring calls in
        // range.
        if (codeStr.Length != 12)
        {
            ShowTips("无效的兑换码");
            return false;
        }

        // The first six characters select a slot, and the last six must parse as an int.
        string codeFrontStr = codeStr.Substring(0, 6);
        string codeEndStr = codeStr.Substring(6, 6);

        int codeNum;

        //如果后六位是数字
        if (int.TryParse(codeEndStr, out codeNum))
        {
            // Each of the three fixed prefixes maps to one index in redeemType (0, 1, 2). A slot
            // already marked "y" rejects further codes, so each slot pays out at most once per
            // saved state.
            if (codeFrontStr == "AHCRXS")
            {
                if (codeNum >= 1 && codeNum <= 999999 && redeemType[0] == "n")
                {
                    ShowTips("恭喜获得500镑");
                    GameData.Instance.coinNum += 500;
                    GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
                    PlayerCoinEffect();
                    redeemType[0] = "y";
                    // Rebuilds the saved string from the first three flags only, so REDEEM holds
                    // three characters after any successful redemption.
                    PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);

                    return true;
                }
                else
                {
                    ShowTips("无效的兑换码");
                }
            }
            else if (codeFrontStr == "BHCRXS")
            {
                if (codeNum >= 1 && codeNum <= 999999 && redeemType[1] == "n")
                {
                    ShowTips("恭喜获得500镑");
                    GameData.Instance.coinNum += 500;
                    GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
                    PlayerCoinEffect();
                    redeemType[1] = "y";
                    PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);

                    return true;
                }
                else
                {
                    ShowTips("无效的兑换码");
                }
            }
            else if (codeFrontStr == "CHCRXS")
            {
                if (codeNum >= 1 && codeNum <= 999999 && redeemType[2] == "n")
                {
                    ShowTips("恭喜获得500镑");
                    GameData.Instance.coinNum += 500;
                    GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
                    PlayerCoinEffect();
                    redeemType[2] = "y";
                    PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);

                    return true;
                }
                else
                {
                    ShowTips("无效的兑换码");
                }
            }
            else
            {
                ShowTips("无效的兑换码");
                return false;
            }
            // Reached after a failed range or slot check under a known prefix; the tip has already
            // been shown.
            return false;
        }
        else
        {
            ShowTips("无效的兑换码");
            return false;
        }
    }

    //点击兑换码界面开关按钮
    public void RedeemOpenBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01", 1);

        // Clears any previously typed code before the 0.5 s OutBack scale-in.
        redeemInput.text = "";

        redeemBg.localScale = Vector3.zero;
        redeemPanel.gameObject.SetActive(true);

        redeemBg.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
        });
    }

    //点击兑换按钮
    public void RedeemBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01", 1);

        // The bool result is only logged; all player feedback comes from ShowTips inside
        // RedeemCode.
        Debug.Log(RedeemCode(redeemInput.text));
    }

    public void RedeemPanelCloseClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01", 1);

        redeemBg.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            redeemPanel.gameObject.SetActive(false);
        });
    }

    #endregion

    #region 插屏 + 视频 + 横幅
    /// <summary>
    /// 使用插屏
    /// </summary>
    public void ShowInsert()
    {
        // Only one channel value triggers an interstitial; every other channel returns without
        // showing anything.
        if (!isOpenAd)
        {
            return;
        }

        switch (TJApp.channel)
        {
            case "meizu":
                Debug.Log("打开插屏");

                TJAds.ShowNormal(new TJAds.Param());
                break;
        }
    }

    /// <summary>
    /// 使用视频
    /// </summary>
    public void ShowIncent(Action act = null, bool forceExtra = false)
    {
        if (!isOpenAd)
        {
            return;
        }

        TJAds.Param adParam = new TJAds.Param();
        // When forceExtra is true, extraAd is set to false. Otherwise extraAd is true for one
        // channel value and false for the rest.
        if (forceExtra)
        {
            adParam.extraAd = false;
        }
        else
        {
            switch (TJApp.channel)
            {
                case "meizu":
                    adParam.extraAd = true;
                    break;
                default:
                    adParam.extraAd = false;
                    break;
            }
        }

        // The reward callback runs the caller's optional action first, then dispatches
        // event_updatemission with 2. act is wired to this callback only.
        adParam.cbi.Add(TJ.DevKit.EventType.发放奖励, new Action(() =>
        {
            if (act != null)
            {
                act();
            }

            GameController.EventDispatcher.DispatchEvent("event_updatemission", 2);
        }
        ));

        // A separate callback shows a toast for the no-ad event type and does not touch act.
        adParam.cbi.Add(TJ.DevKit.EventType.没有广告, new Action(() =>
        {
            TJSDKBase.Instance.ShowToast("暂无广告，请稍后尝试");
        }));

        //执行看视频广告代码
        TJAds.ShowReward(adParam);
    }

    /// <summary>
    /// 使用横幅
    /// </summary>
    public void ShowBanner()
    {
        if (!isOpenAd)
        {
            return;
        }

        // Five channel values share one case through fall-through; any other channel gets no
        // banner. CloseBanner runs first, so ShowBanner never leaves two IeShowBanner loops
        // running and bannerCoroutine always holds the live one.
        switch (TJApp.channel)
        {
            case "oppo":

            case "haoyou":

            case "taptap":

            case "huawei":

            case "meizu":
                //先关闭横幅
                CloseBanner();

                //使用协程
                bannerCoroutine = StartCoroutine(IeShowBanner());

                Debug.Log("打开横幅");
                break;
        }
    }

    /// <summary>
    /// 关闭横幅
    /// </summary>
    public void CloseBanner()
    {
        // The null check makes a second call do nothing, and RemoveBanner runs only when this
        // manager started a banner loop.
        if (bannerCoroutine != null)
        {
            Debug.Log("关闭横幅");
            StopCoroutine(bannerCoroutine);
            bannerCoroutine = null;

            TJAds.RemoveBanner();
        }
    }

    IEnumerator IeShowBanner()
    {
        // Each pass waits 3 s, shows a bottom banner and waits 60 s, until CloseBanner stops the
        // loop.
        while (true)
        {
            Debug.Log("打开横幅广告");
            yield return new WaitForSeconds(3);
            TJAds.ShowBanner(new TJAds.Param() { place = TJAds.Place.Middle_Bottom });

            yield return new WaitForSeconds(60);
        }
    }

    #endregion

    #region 互推图标
    public void WaitTimeToActiveHuTui()
    {
        // Each call starts its own coroutine, so two calls run ActiveHuTui twice, each after 3 s.
        StartCoroutine(HuTuiWaitTime());
    }

    IEnumerator HuTuiWaitTime()
    {
        yield return new WaitForSeconds(3);

        ActiveHuTui();
    }


    public void ActiveHuTui()
    {
        Debug.Log("展示互推广告");

        // Two channel values return even before the isOpenAd check, so they never show the icon.
        switch (TJApp.channel)
        {
            case "vivo":
                return;

            case "4399":
                return;

            default:
            break;
        }

        if(!isOpenAd)
        {
            return;
        }

        // When TJCfg.adOpen is set, the icon appears only once TJMain reports it ready, and the
        // data item is stored for ShowHuTui. When it is cleared, a visible icon is closed instead.
        if (TJCfg.adOpen)
        {
            Debug.Log("展示互推广告" + TJMain.Instance.isIconReady());
            if (TJMain.Instance.isIconReady())
            {
                iconDataItem = TJMain.Instance.GetIconData();

                hutuiImg.sprite = iconDataItem.iconSprite;

                hutuiImg.gameObject.SetActive(true);

                TJMain.Instance.ShowIconEvent();
            }
        }
        else
        {
            if (hutuiImg.gameObject.activeInHierarchy)
            {
                CloseHuTui();
            }
        }

    }

    public void ShowHuTui()
    {
        if (!isOpenAd)
        {
            return;
        }

        // Uses iconDataItem from the last ActiveHuTui call that found an icon ready; before that
        // it is unset.
        TJMain.Instance.OpenIconUrl(iconDataItem);
    }

    public void CloseHuTui()
    {
        if (!isOpenAd)
        {
            return;
        }

        hutuiImg.gameObject.SetActive(false);
        // Hides the icon, then asks TJMain to refresh icon ad data and the icon for the next
        // ActiveHuTui.
        TJMain.Instance.FreshAdData(ADTYPE.icon);
        TJMain.Instance.FreshIcon(); // 刷新图标
    }

    #endregion

    #region 数据统计
    /// <summary>
    /// Static, so callers need no Instance; each wrapper passes the level id to the matching TJGsa
    /// call.
    /// </summary>
    public static void LevelStart(string level_id)
    {
        TJGsa.LevelStart(new TJGsa.Param() { id = level_id });
    }

    public static void LevelFinish(string level_id)
    {
        TJGsa.LevelFinish(new TJGsa.Param() { id = level_id });
    }

    public static void LevelFail(string level_id)
    {
        TJGsa.LevelFail(new TJGsa.Param() { id = level_id });
    }

    /// <summary>
    /// 事件埋点,用于统计代码点功能。
    /// </summary>
    /// <param name="id"></param>
    /// <param name="dic"></param>
    /// <param name="value"></param>
    public static void Event(string id, string dic = "", string value = "")
    {
        TJGsa.Param p = new TJGsa.Param();
        p.id = id;
        // An empty dic sends the event with only its id. Otherwise dic becomes the key, and an
        // empty value is still sent under it.
        if (dic != "")
        {
            p.dic[dic] = value;
        }
        TJGsa.Event(p);
    }
    #endregion

    #region 提示
    public void ShowTips(string content)
    {
        // A tip that arrives while the sequence is playing is dropped, not queued, so only the
        // first of several quick tips is seen.
        if (tipsSequence != null && tipsSequence.IsPlaying())
        {
            return;
        }

        tipsTxt.text = content;
        tipsTxt.gameObject.SetActive(true);
        // Alpha is reset to 255 because the previous run faded the text to 0.
        tipsTxt.color = new Color32(255, 255, 255, 255);

        if (tipsSequence == null)
        {
            // Waits 1 s, fades over 1 s and then hides the text, so each tip lasts about 2 s.
            tipsSequence = DOTween.Sequence();
            tipsSequence.SetAutoKill(false);
            tipsSequence.AppendInterval(1);
            tipsSequence.Append(tipsTxt.DOFade(0, 1).OnComplete(() =>
            {
                tipsTxt.gameObject.SetActive(false);
            }));
        }

        // Rewinds and replays the same sequence, so a tip shown after the last one finished fades
        // again from full alpha.
        tipsSequence.Restart(false);
    }

    public void PlayerCoinEffect()
    {
        // Plays the click sound and the coinEffect particles; called after each successful
        // redemption.
        SoundControl.Instance.PlaySoundUI("umenucl01", 1);

        coinEffect.Play();
    }
    #endregion
}
