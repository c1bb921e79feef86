/*
 * Shows a car upgrade offer. SetCar looks up the current car and the car a given number of levels
 * higher, capped at level 50, fills both sprites and labels, decides whether the free button is
 * visible, then calls OnEnter to fade and scale the panel in. The upgrade is granted either by
 * spending 5 diamonds or through the callback handed to MrAdManager.ShowIncent; both put upItem
 * into SlotPanel's currentCreateSlot and close the panel. OnEnter and OnExit share the Closing
 * flag and kill each other's tweens, so opening during a close, or closing during an open, ends in
 * a single consistent state.
 */
using BelviNia.SDKPlugin.DataAccess.AutoJson;
using DG.Tweening;
using TJ.DevKit;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeCarPanel : BasePanel
{
	private void Awake()
	{
		this.closeBtn.onClick.AddListener(this.CloseBtnClick);
		this.rewardBtn.onClick.AddListener(this.RewardBtnClick);
		this.freeBtn.onClick.AddListener(this.FreeBtnClick);
	}

	private void OnEnable()
	{
	}

	public void SetCar(int currentlevel, int levelUp)
	{
		// carItem's ID, not currentlevel itself, is the base for the label and for upLevel.
		this.carItem = SlotManager.Instance.GetCarItemById(currentlevel);
		this.carImage.sprite = Resources.Load<Sprite>(this.carItem.SpritePath);
		this.carImage.SetNativeSize();
		this.CarNameTxt.text = "Lv." + this.carItem.ID;
		int upLevel = this.carItem.ID + levelUp;
		// Example: ID 48 with levelUp 5 gives 53, capped to 50, so upItem is the level-50 car; no
		// lower bound is applied.
		if (upLevel > 50)
		{
			upLevel = 50;
		}
		this.upItem = SlotManager.Instance.GetCarItemById(upLevel);
		this.carImage2.sprite = Resources.Load<Sprite>(this.upItem.SpritePath);
		this.carImage2.SetNativeSize();
		this.CarNameTxt2.text = "Lv." + this.upItem.ID;
		// When adOpen is false, the free button shows only for the channel values listed below;
		// any other channel hides it.
		if (TJCfg.adOpen)
		{
			this.freeBtn.gameObject.SetActive(true);
		}
		else
		{
			switch (TJApp.channel)
			{
			case "uc":
			case "lenovo":
			case "4399":
			case "xiaomi":
			case "oppo":
			case "meizu":
			case "baidu":
			case "jinli":
				this.freeBtn.gameObject.SetActive(true);
				break;
			default:
				this.freeBtn.gameObject.SetActive(false);
				break;
			}
		}
		this.OnEnter();
	}

	private void CloseBtnClick()
	{
		SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
		this.OnExit();
	}

	public override void OnEnter()
	{
		SoundControl.Instance.PlaySoundUI("level_up", 1f);
		base.gameObject.SetActive(true);
		// Stops a closing scale tween, whose completion would hide the panel again.
		this.panelRoot.DOKill(false);
		this.panelRoot.localScale = Vector3.zero;
		// CG is created on the first open and reused; OnExit reads it, so the panel must be
		// entered before it is exited.
		this.CG = base.gameObject.GetOrAddComponent<CanvasGroup>();
		this.CG.DOKill(false);
		this.CG.alpha = 0f;
		// SetUpdate(true) runs the tweens on unscaled time, so they still play while
		// Time.timeScale is zero.
		this.CG.DOFade(1f, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
		this.panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(delegate()
		{
			// The arrow starts only once the scale-in completes; resetting its position makes
			// every opening loop from imageStart to imageEnd, fading out over 0.5 s, until OnExit
			// kills it.
			this.arrorImage.transform.position = this.imageStart.position;
			this.arrorImage.transform.DOMove(this.imageEnd.position, 0.5f, false).SetLoops(-1);
			this.arrorImage.color = Color.white;
			this.arrorImage.DOFade(0f, 0.5f).SetLoops(-1);
		});
		// A panel reopened mid-close needs this reset, because the kill above stopped the
		// completion that would have cleared Closing.
		this.Closing = false;
		MrAdManager.Event("findcarupz", "", "");
	}

	public override void OnExit()
	{
		// Repeated close requests during the 0.2 s scale-out are ignored; the flag clears only
		// when that tween completes.
		if (this.Closing)
		{
			return;
		}
		this.Closing = true;
		// Stops a fade-in, scale-in or looping arrow that is still running so it does not fight the
		// fade-out or run while hidden; OnEnter starts the arrow again.
		this.CG.DOKill(false);
		this.panelRoot.DOKill(false);
		this.arrorImage.transform.DOKill(false);
		this.arrorImage.DOKill(false);
		this.CG.DOFade(0f, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
		this.panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(delegate()
		{
			base.gameObject.SetActive(false);
			this.Closing = false;
		});
	}

	private void RewardBtnClick()
	{
		// Clicks during the fade-out are ignored, so the 5 diamonds cannot be charged twice.
		if (this.Closing)
		{
			return;
		}
		SoundControl.Instance.PlaySoundUI("GetAward", 1f);
		// With fewer than 5 diamonds a tip is shown and the panel stays open.
		if (GameData.Instance.diamondsNum < 5m)
		{
			MrAdManager.Instance.ShowTips("钻石不足");
			return;
		}
		GameData.Instance.diamondsNum -= 5m;
		if (SlotPanel.Instance.currentCreateSlot != null && SlotPanel.Instance.currentCreateSlot.carItemUI != null)
		{
			SlotPanel.Instance.currentCreateSlot.carItemUI.SetItem(this.upItem);
			SlotPanel.Instance.playEffect(SlotPanel.Instance.currentCreateSlot.transform.position);
		}
		this.OnExit();
		GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
		MrAdManager.Event("diaupz", "", "");
	}

	private void FreeBtnClick()
	{
		if (this.Closing)
		{
			return;
		}
		// The upgrade is applied only inside this delegate, which closes the panel, refreshes
		// coins and swaps the slot item.
		MrAdManager.Instance.ShowIncent(delegate
		{
			SoundControl.Instance.PlaySoundUI("GetAward", 1f);
			this.OnExit();
			GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
			if (SlotPanel.Instance.currentCreateSlot != null && SlotPanel.Instance.currentCreateSlot.carItemUI != null)
			{
				SlotPanel.Instance.currentCreateSlot.carItemUI.SetItem(this.upItem);
				SlotPanel.Instance.playEffect(SlotPanel.Instance.currentCreateSlot.transform.position);
			}
			MrAdManager.Event("adupz", "", "");
		}, false);
	}

	public override void UpdateCoin(double coinnum)
	{
		if (base.gameObject.activeInHierarchy)
		{
			this.NumToString(coinnum);
		}
	}

	/// <summary>
	/// Example: 1500 becomes 1.50k and 2500000 becomes 2.50m; below 1000 the number prints
	/// unchanged, and 10^15 or more prints 999.00t.
	/// </summary>
	private string NumToString(decimal num)
	{
		string result = "";
		if (num < 1000m)
		{
			result = num.ToString();
		}
		else if (num < 1000000m)
		{
			result = (num / 1000m).ToString("f2") + "k";
		}
		else if (num < 1000000000m)
		{
			result = (num / 1000000m).ToString("f2") + "m";
		}
		else if (num < 1000000000000m)
		{
			result = (num / 1000000000m).ToString("f2") + "b";
		}
		else if (num < 1000000000000000m)
		{
			result = (num / 1000000000000m).ToString("f2") + "t";
		}
		else
		{
			result = 999.ToString("f2") + "t";
		}
		return result;
	}

	private string NumToString(double num)
	{
		string result = "";
		if (num < 1000.0)
		{
			result = num.ToString();
		}
		else if (num < 1000000.0)
		{
			result = (num / 1000.0).ToString("f2") + "k";
		}
		else if (num < 1000000000.0)
		{
			result = (num / 1000000.0).ToString("f2") + "m";
		}
		else if (num < 1000000000000.0)
		{
			result = (num / 1000000000.0).ToString("f2") + "b";
		}
		else if (num < 1000000000000000.0)
		{
			result = (num / 1000000000000.0).ToString("f2") + "t";
		}
		else
		{
			result = 999.ToString("f2") + "t";
		}
		return result;
	}

	public Text CarNameTxt;

	public Image carImage;

	public Text CarNameTxt2;

	public Image carImage2;

	public Button rewardBtn;

	public Button freeBtn;

	public Button closeBtn;

	public Image arrorImage;

	public Transform imageStart;

	public Transform imageEnd;

	private CarItem carItem;

	/// <summary>
	/// Both reward paths apply this item, so SetCar must run before either button is pressed.
	/// </summary>
	private CarItem upItem;

	private CanvasGroup CG;

	public Transform panelRoot;

	private bool Closing;
}
