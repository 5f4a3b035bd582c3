/*
 * Records from the default microphone into a looping clip and reports blowing while the loudest of
 * the latest samples reaches a threshold.
 */
using UnityEngine;

namespace com.galdeno.santaquest.porridgeeating
{
	public sealed class MicrophoneBlow : MonoBehaviour
	{
		[SerializeField]
		private float loudnessThreshold = 0.1f;
		[SerializeField]
		private int sampleWindow = 128;
		[SerializeField]
		private int frequency = 44100;

		public bool blowing;

		private AudioClip clip;
		private bool windowRecorded;

		void Start()
		{
			// A null device name means the default microphone; the one-second clip loops.
			clip = Microphone.Start(null, true, 1, frequency);
		}

		void Update()
		{
			blowing = Loudness() >= loudnessThreshold;
		}

		/// <summary>
		/// The peak of the sampleWindow samples before the recording position, read across the
		/// looping clip's end once that many have been recorded, or 0 before.
		/// </summary>
		private float Loudness()
		{
			if (clip == null)
			{
				return 0f;
			}
			int position = Microphone.GetPosition(null) - sampleWindow;
			if (position >= 0)
			{
				windowRecorded = true;
			}
			else if (windowRecorded)
			{
				position += clip.samples;
			}
			if (position < 0)
			{
				return 0f;
			}

			float[] samples = new float[sampleWindow];
			clip.GetData(samples, position);

			float peak = 0f;
			for (int i = 0; i < sampleWindow; ++i)
			{
				float magnitude = Mathf.Abs(samples[i]);
				if (magnitude > peak)
				{
					peak = magnitude;
				}
			}
			return peak;
		}
	}
}
