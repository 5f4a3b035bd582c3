/*
 * Each frame advances the shake detector. While shaking, it starts the bells audio and snow
 * particles, each only if its store item is purchased. Once shaking stops, it stops whichever of
 * them is playing.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public sealed class MainMenuShake : MonoBehaviour
	{
		[SerializeField]
		private AudioSource bellsAudio;
		[SerializeField]
		private ParticleSystem snowParticleSystem;

		[SerializeField]
		private Shake shake;

		private SantaQuestStore store;

		private void Start()
		{
			store = SantaQuestStore.Instance;
		}

		private void Update()
		{
			// Advances the detector first so isShaking reflects this frame.
			shake.Update();
			if (shake.isShaking)
			{
				if (!bellsAudio.isPlaying && store.IsPurchased(SantaQuestStoreAssets.JINGLE_BELLS))
				{
					bellsAudio.Play();
				}
				if (!snowParticleSystem.isPlaying && store.IsPurchased(SantaQuestStoreAssets.SNOW_GLOBE))
				{
					snowParticleSystem.Play();
				}
			}
			else
			{
				if (bellsAudio.isPlaying)
				{
					bellsAudio.Stop();
				}
				if (snowParticleSystem.isPlaying)
				{
					snowParticleSystem.Stop();
				}
			}
		}
	}
}
