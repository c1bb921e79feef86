/*
 * Emits coin or diamond particles at a world position, using one effect object that is made on
 * first use.
 */
using UnityEngine;

public class CurrencyEffect : MonoBehaviour
{
	public enum CurrencyType
	{
		coin,
		diamond
	}

	private static CurrencyEffect _instance;

	public ParticleSystem coinParticle;

	public ParticleSystem diamondParticle;

	// 在 position 处放出 count 个该货币的粒子
	public static void PlayEffect(CurrencyType type, int count, Vector3 position)
	{
		// The prefab is instantiated only once; later calls move and reuse the same two particle
		// systems.
		if (_instance == null)
		{
			_instance = (Object.Instantiate(Resources.Load("Effect/CurrencyEffect")) as GameObject).GetComponent<CurrencyEffect>();
		}
		ParticleSystem particle = (type == CurrencyType.coin) ? _instance.coinParticle : _instance.diamondParticle;
		particle.transform.position = position;
		particle.Emit(count);
	}
}
