/*
 * Slot panel that stores itself in a static field on Awake and plays its effect at a given
 * position.
 */
using UnityEngine;

public class SlotPanel : MonoBehaviour
{
	public static SlotPanel Instance;

	public Slot currentCreateSlot;

	public ParticleSystem effect;

	private void Awake()
	{
		SlotPanel.Instance = this;
	}

	public void playEffect(Vector3 position)
	{
		this.effect.transform.position = position;
		this.effect.Play();
	}
}
