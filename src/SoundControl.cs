/*
 * Singleton made on first use on its own GameObject. Awake adds the AudioSource, and every UI
 * sound plays through it with PlayOneShot, so sounds can overlap.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour
{
	private static SoundControl _instance;

	public static SoundControl Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("SoundControl").AddComponent<SoundControl>();
			}
			return _instance;
		}
	}

	private AudioSource uiSource;

	private void Awake()
	{
		this.uiSource = base.gameObject.AddComponent<AudioSource>();
	}

	// 播放一次 Resources/Sound/ 下的音效
	public void PlaySoundUI(string name, float volume)
	{
		this.uiSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name), volume);
	}
}
