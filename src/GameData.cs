/// <summary>
/// Singleton, made on first use, that holds the player's diamond and coin counts.
/// </summary>
public class GameData
{
	private static GameData _instance;

	public static GameData Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameData();
			}
			return _instance;
		}
	}

	public decimal diamondsNum;

	public double coinNum;
}
