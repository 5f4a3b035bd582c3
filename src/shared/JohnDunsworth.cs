/*
 * Plays voice clips with a talking animation. Say sets the clip and animator state 1, then
 * StartTalking waits 0.6 scaled seconds, sets state 2, plays the clip and returns to state 0 when
 * it ends. An intro is a sequence of clip collections: StartIntro says one clip from collection 0,
 * and StartTalking then plays one random clip from each later collection in turn. An index equal
 * to the collection count means no intro is running. Calls that do not interrupt are dropped while
 * the state is above 1.
 */
namespace com.galdeno.santaquest.shared
{
	using UnityEngine;
	using System.Collections;
	
	[RequireComponent(typeof(AudioSource))]
	
	//NOT a Game - just an actor
	public class JohnDunsworth : MonoBehaviour
	{
		[System.Serializable]
		public struct AudioClipCollection
		{
			public AudioClip[] clips;
		}
		
		[SerializeField]
		bool autoStartIntro;
		
		[SerializeField]
		AudioClipCollection[] introClipCollections;
		int introClipCollectionIndex;
		
		AudioSource _audio;
		
		Animator animator;

		void Awake()
		{
			_audio = audio;
			_audio.volume = Preferences.VoiceVolume;
			animator = GetComponent<Animator>();
			// Starts at the end so ordinary Say calls do not chain into the intro collections.
			introClipCollectionIndex = introClipCollections.Length;
		}
		
		void Start()
		{
			if (autoStartIntro)
			{
				StartIntro();
			}
		}

		public void StartIntro()
		{
			introClipCollectionIndex = 0;
			int length = introClipCollections.Length;
			
			if (length < 1)
			{
				return;
			}
			
			SayAnyOne(introClipCollections[0]);
		}
		
		public void StopIntro()
		{
			introClipCollectionIndex = introClipCollections.Length;
			// State 1 is the lead-in before a clip starts, which is stopped as well.
			if (_audio.isPlaying || animator.GetInteger("state") == 1)
			{
				_audio.Stop();
				animator.SetInteger("state", 0);
				StopCoroutine("StartTalking");
			}
		}

		public void Say(AudioClip clip, bool interrupt=true)
		{
			if (clip == null)
			{
				return;
			}
			
			if(!interrupt){
				int state = animator.GetInteger("state");
				// only interrupt if he is quiet, or waiting
				if(state>1){
					return;
				}

			}
			
			_audio.clip = clip;
			
			// Restarts the coroutine so only one instance drives the audio and animator states.
			StopCoroutine("StartTalking");
			animator.SetInteger("state", 1);


			StartCoroutine("StartTalking");

		}
		
		public void SayAnyOne(AudioClip[] clips, bool interrupt=true)
		{
			if (clips == null)
			{
				return;
			}
			
			int length = clips.Length;

			if (length < 1)
			{
				return;
			}

			Say(clips[Random.Range(0, length)],interrupt);

		}

		public void SayAnyOne(AudioClipCollection clipCollection, bool interrupt=true)
		{
			SayAnyOne(clipCollection.clips, interrupt);
		}

		IEnumerator StartTalking()
		{
			yield return new WaitForSeconds(.6f);
			animator.SetInteger("state", 2);
			
			_audio.Play();
			
			// Runs only while an intro is in progress; StopIntro or Awake set the index to the
			// end, which skips it.
			while (introClipCollectionIndex < introClipCollections.Length - 1)
			{
				while (_audio.isPlaying)
				{
					yield return null;
				}
				
				++introClipCollectionIndex;
				AudioClip[] clips = introClipCollections[introClipCollectionIndex].clips;
				int numClips = clips.Length;
				// Empty collections and null clips are skipped, so the intro moves straight on to
				// the next collection.
				if (numClips < 1)
				{
					continue;
				}
				
				AudioClip clip = clips[Random.Range(0, numClips)];
				if (clip == null)
				{
					continue;
				}
				
				_audio.clip = clip;
				_audio.Play();
			}
			
			while (_audio.isPlaying)
			{
				yield return null;
			}

			animator.SetInteger("state", 0);
			

		}
	}
}
