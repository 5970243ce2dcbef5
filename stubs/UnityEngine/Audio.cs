// Stand-in for the Unity engine: UnityEngine.AudioClip, AudioBehaviour, AudioSource and UnityEngine.Audio.AudioMixerGroup.
// Nothing is heard; a playing source's time advances with real (unscaled) time times pitch, worked out when read.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private float _length;

		private AudioClip()
		{
		}

		public float length { get { return _length; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip._length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioBehaviour : Behaviour
	{
	}

	public sealed class AudioSource : AudioBehaviour
	{
		[SerializeField] private AudioClip _clip;
		[SerializeField] private float _volume = 1f;
		[SerializeField] private float _pitch = 1f;
		[SerializeField] private bool _loop;
		[SerializeField] private bool _playOnAwake = true;
		[SerializeField] private float _spatialBlend;
		[SerializeField] private float _minDistance = 1f;
		[SerializeField] private float _maxDistance = 500f;
		[SerializeField] private AudioRolloffMode _rolloffMode;
		[SerializeField] private Audio.AudioMixerGroup _outputAudioMixerGroup;
		private bool _playing;
		private float _time;
		private float _since;

		public AudioClip clip
		{
			get { return _clip; }
			set
			{
				Stop();
				_clip = value;
			}
		}

		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public bool loop { get { return _loop; } set { _loop = value; } }
		/// <summary>
		/// This class only stores the flag; in Unity, a source with it set starts playing when its
		/// object is enabled.
		/// </summary>
		public bool playOnAwake { get { return _playOnAwake; } set { _playOnAwake = value; } }
		public float spatialBlend { get { return _spatialBlend; } set { _spatialBlend = Mathf.Clamp01(value); } }
		public float minDistance { get { return _minDistance; } set { _minDistance = value; } }
		public float maxDistance { get { return _maxDistance; } set { _maxDistance = value; } }
		public AudioRolloffMode rolloffMode { get { return _rolloffMode; } set { _rolloffMode = value; } }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get { return _outputAudioMixerGroup; } set { _outputAudioMixerGroup = value; } }

		public float pitch
		{
			get { return _pitch; }
			set
			{
				Advance();
				_pitch = value;
			}
		}

		public float time
		{
			get
			{
				Advance();
				return _time;
			}
			set
			{
				Advance();
				_time = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return _playing;
			}
		}

		// Play restarts a playing clip; after Pause or a seek it plays on from `time`.
		public void Play()
		{
			Advance();
			if (_clip == null)
			{
				return;
			}
			if (_playing || _time >= _clip.length)
			{
				_time = 0f;
			}
			_playing = true;
			_since = Time.unscaledTime;
		}

		public void Pause()
		{
			Advance();
			_playing = false;
		}

		public void Stop()
		{
			_playing = false;
			_time = 0f;
		}

		private void Advance()
		{
			if (!_playing)
			{
				return;
			}
			float now = Time.unscaledTime;
			_time += (now - _since) * _pitch;
			_since = now;
			if (_time >= _clip.length)
			{
				if (_loop && _clip.length > 0f)
				{
					_time %= _clip.length;
				}
				else
				{
					Stop();
				}
			}
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}
}
