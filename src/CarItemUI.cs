/*
 * Shows a car item by loading the sprite at its Resources path and labelling it "Lv." followed by
 * its ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarItemUI : MonoBehaviour
{
	public Image carImage;

	public Text levelTxt;

	public void SetItem(CarItem item)
	{
		this.carImage.sprite = Resources.Load<Sprite>(item.SpritePath);
		this.carImage.SetNativeSize();
		this.levelTxt.text = "Lv." + item.ID;
	}
}
