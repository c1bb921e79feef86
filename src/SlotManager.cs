/*
 * Singleton, made on first use, that holds the car catalogue and finds items in it by ID.
 */
using System.Collections.Generic;

public class SlotManager
{
	private static SlotManager _instance;

	public static SlotManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SlotManager();
			}
			return _instance;
		}
	}

	// 车辆等级 1..50
	private List<CarItem> carItems = new List<CarItem>();

	public SlotManager()
	{
		for (int i = 1; i <= 50; i++)
		{
			// For example, ID 7 gets the sprite path Car/car7.
			this.carItems.Add(new CarItem { ID = i, SpritePath = "Car/car" + i });
		}
	}

	public CarItem GetCarItemById(int id)
	{
		// An ID that the list does not hold, such as 0 or 51, gives null.
		return this.carItems.Find((CarItem item) => item.ID == id);
	}
}
