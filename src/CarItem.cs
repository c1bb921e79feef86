public class CarItem
{
	public int ID;

	// Resources path of the car's sprite.
	public string SpritePath;
}
