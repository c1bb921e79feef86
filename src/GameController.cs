/// <summary>
/// Holds the one event dispatcher that the game's scripts share through a static field.
/// </summary>
public class GameController
{
	public static readonly EventDispatcher EventDispatcher = new EventDispatcher();
}
