/*
 * Slot component that holds a reference to the car view it shows.
 */
using UnityEngine;

public class Slot : MonoBehaviour
{
	public CarItemUI carItemUI;
}
