/*
 * Music over the object's AudioSource: one clip looped, or a list of clips played one after
 * another from a random one, as a car radio.
 */
using UnityEngine;

namespace PixelGTA.Scripts
{
	[RequireComponent(typeof(AudioSource))]
	public class Radio : MonoBehaviour
	{
		private AudioSource _source;
		private AudioClip[] _clips;
		private int _current;

		private AudioSource Source
		{
			get
			{
				if (!_source)
					_source = GetComponent<AudioSource>();
				return _source;
			}
		}

		public void Play(AudioClip clip)
		{
			_clips = null;
			PlayClip(clip, true);
		}

		public void Play(AudioClip[] clips)
		{
			if (clips == null || clips.Length == 0)
			{
				_clips = null;
				Source.Stop();
				return;
			}
			_clips = clips;
			_current = Random.Range(0, clips.Length);
			PlayClip(clips[_current], false);
		}

		private void Update()
		{
			if (_clips == null || Source.isPlaying)
				return;
			_current = (_current + 1)%_clips.Length;
			PlayClip(_clips[_current], false);
		}

		private void PlayClip(AudioClip clip, bool loop)
		{
			Source.clip = clip;
			Source.loop = loop;
			Source.Play();
		}
	}
}
