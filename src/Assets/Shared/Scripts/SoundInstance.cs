using UnityEngine;
using System.Collections;

/// <summary>
/// Wrapper for an 'AudioSource'.
/// </summary>
public class SoundInstance : MonoBehaviour
{
	/// <summary>
	/// Lifecycle: Pooled, then Fetched, then optionally WaitingForDelayedPlay, then Playing or
	/// Paused. On Stop the instance goes back to Pooled, or back to Fetched if it is reserved. The
	/// zero default of _state is Pooled.
	/// </summary>
	private State _state;
	private AudioSource _audioSource;
	private Coroutine _playDelayedRoutine;
	private Fade _beginningFade;
	private Fade _endFade;
	private bool _isReserved;


    /// <summary>
    /// Gets the proportion of the sound that has been played, between 0 and 1.
    /// </summary>
    public float ProportionPlayed
    {
        // This uses raw clip time and needs a clip. Example: time 1.5 on a 3 s clip gives 0.5.
        get { return _audioSource.time/_audioSource.clip.length; }
    }

    public bool IsPooled
    {
        get { return _state == State.Pooled; }
    }

    public bool IsPlaying
    {
        get { return _state == State.Playing; }
    }

    public bool IsPaused
    {
        get { return _state == State.Paused; }
    }

	public bool IsReserved { get { return _isReserved; } }


	private float _volumeMultiplier;

    public float VolumeMultiplier { get { return _volumeMultiplier; } 
                             set { SetVolumeMultiplier(value); } }


	private float _pitchMultiplier;

    public float PitchMultiplier { get { return _pitchMultiplier; }
                            set { SetPitchMultiplier(value); } }


	private float _volume = 0.5f;
	public float BaseVolume { get { return _volume; } 
                        set { SetVolume(value); } }

	private float _pitch = 1.0f;
	public float BasePitch { get { return _pitch; } 
                     set { SetPitch(value); } }


    public AudioSource AudioSource { get { return _audioSource; } }


	private string _volumeTag;
	public string VolumeTag
	{
		get { return _volumeTag; }
		set { _volumeTag = value; }
	}

	void Awake()
	{
		_audioSource = GetComponent<AudioSource>();

        ResetInternalValues();
		// Puts fresh pool entries into the same state as returned ones.
		ResetAudioSource();

		// Stays inactive until OnFetchedFromPool activates it.
		gameObject.SetActive(false);
	}

    private void ResetInternalValues()
    {
        _beginningFade = null;
        _endFade = null;
        _volumeMultiplier = 1.0f;
        _pitchMultiplier = 1.0f;
        _volume = 0.5f;
        _pitch = 1.0f;
    }

	private void ResetAudioSource()
	{
		_audioSource.time = 0.0f;
		_audioSource.playOnAwake = false;
		_audioSource.volume = 0.5f;
		_audioSource.pitch = 1.0f;
		_audioSource.loop = false;
        // The default is fully 3D. 2D Play sets this to 0, and both reset paths restore 1.
        _audioSource.spatialBlend = 1.0f;
        _audioSource.outputAudioMixerGroup = null;
        _audioSource.rolloffMode = AudioRolloffMode.Logarithmic;
        _audioSource.minDistance = 1.0f;
        _audioSource.maxDistance = 500.0f;
	}

	private void ResetPlayRoutines()
	{
		if (_playDelayedRoutine != null)
		{
			StopCoroutine(_playDelayedRoutine);
			_playDelayedRoutine = null;
		}
	}

	void Update()
	{
		// Pitch and volume are reapplied every frame, so multiplier and fade changes take effect
		// while playing. Paused and waiting states are skipped, so a paused source is not treated
		// as finished.
		if (_state == State.Playing)
		{
			if (_audioSource.isPlaying == true)
			{
				_audioSource.pitch = GetCurrentPitch();
				_audioSource.volume = GetCurrentVolume();
			}
			else
			{
				// The clip ended or was stopped externally. This pools the instance unless it is
				// reserved.
				Stop();
			}
		}
	}

	private IEnumerator PlayDelayedRoutine(float delay)
	{
		yield return new WaitForSeconds(delay);

		PlayAudioSourceNow();

		// Cleared so that a later ResetPlayRoutines does not stop a finished coroutine.
		_playDelayedRoutine = null;
	}

	private void PlayAudioSourceNow()
	{
		// The state is set before playing so the next Update tracks and finishes this sound.
		_state = State.Playing;

		_audioSource.pitch = GetCurrentPitch();
		_audioSource.volume = GetCurrentVolume();
		_audioSource.Play();
	}

	public float GetCurrentPitch()
	{
		return _pitch * _pitchMultiplier;
	}

	public float GetCurrentVolume()
	{
        float fadeVolume = 1.0f;
        if (_audioSource.clip != null)
        {
            if (_beginningFade != null && _endFade != null)
            {
                // Dividing by pitch converts clip time into real elapsed seconds, so fade lengths
                // are in real time. Example: pitch 2, time 4 in a 10 s clip gives 2 s of 5 s.
                fadeVolume = _beginningFade.SampleVolume(_audioSource.time / _audioSource.pitch, _audioSource.clip.length / _audioSource.pitch) *
                             _endFade.SampleVolume(_audioSource.time / _audioSource.pitch, _audioSource.clip.length / _audioSource.pitch);
            }
            else if (_beginningFade != null)
            {
                fadeVolume = _beginningFade.SampleVolume(_audioSource.time / _audioSource.pitch, _audioSource.clip.length);
            }
            else if (_endFade != null)
            {
                fadeVolume = _endFade.SampleVolume(_audioSource.time / _audioSource.pitch, _audioSource.clip.length / _audioSource.pitch);
            }
        }

        // Base volume, tag multiplier and fade are multiplied linearly, then converted by
        // GetLogarithmicVolume.
        return MathUtils.GetLogarithmicVolume(_volume * _volumeMultiplier * fadeVolume);
	}

	/// <summary>
	/// Play the 'AudioSource' with the specified position and delay.
	/// </summary>
	/// <param name="position">The position from which to play the sound.</param>
	/// <param name="delay">Playback delay time, in seconds.</param>
	public void Play(Vector3 position, float delay = 0)
	{
		// Cancels any pending delayed play, so calling Play twice never starts the sound twice.
		ResetPlayRoutines();

        if (transform.position != position)
		    transform.position = position;

		// A delay of zero or less plays immediately, in this frame.
		if (delay > 0.0f)
		{
			_state = State.WaitingForDelayedPlay;
			_playDelayedRoutine = StartCoroutine(PlayDelayedRoutine(delay));
		}
		else
		{
			PlayAudioSourceNow();
		}
	}

    /// <summary>
    /// Play the 'AudioSource' as a 2D sound with the specified delay.
    /// </summary>
    /// <param name="delay">Playback delay time, in seconds.</param>
    public void Play(float delay = 0f)
    {
        // Stays 2D until Stop on a reserved instance or a return to the pool restores 1.
        _audioSource.spatialBlend = 0f;

        Play(Vector3.zero, delay);
    }

	/// <summary>
	/// Stop the AudioSource. If not reserved, return the 'SoundInstance' to its 'SoundManager'.
	/// If reserved, do not return to pool.
	/// </summary>
	public void Stop()
	{
        // Unless Game.Exists is true, the call does nothing at all.
        if (Game.Exists)
        {
            _audioSource.Stop();
            if (_isReserved == false)
            {
                ReturnToPool();
            }
            else
            {
                // Reserved: the instance is kept for replay with the same clip. The caller must
                // still call ReturnToPool later.
                _state = State.Fetched;
                _audioSource.spatialBlend = 1.0f;
                ResetPlayRoutines();
            }
        }
	}

	public void Pause()
	{
		// Pausing during a delay drops the pending play.
		ResetPlayRoutines();
		_audioSource.Pause();
		_state = State.Paused;
	}

    /// <summary>
    /// Reserved sources are not returned to the pool when stopped, and must be manually disposed of via 'ReturnToPool'.
    /// </summary>
	public void SetReserved(bool reserved)
	{
		_isReserved = reserved;
	}

	public void OnFetchedFromPool(SoundBank soundBank, string tag)
	{
		_state = State.Fetched;

		// The clip is picked once per fetch, so replays of a reserved instance reuse it. It may be
		// null if the bank has no clips.
		_audioSource.clip = soundBank.GetRandomClip();
		_audioSource.outputAudioMixerGroup = soundBank.OutputMixer;
		_audioSource.minDistance = soundBank.MinRolloffDistance;
		_audioSource.maxDistance = soundBank.MaxRolloffDistance;

		_volumeTag = tag;

		SetVolume(soundBank.GetRandomVolume());
		SetPitch(soundBank.GetRandomPitch());
        // The multiplier is this tag's volume times the master volume. Example: 0.5 × 0.8 gives
        // 0.4.
        SetVolumeMultiplier(SoundManager.Instance.GetFullVolume(tag));

		gameObject.SetActive(true);
	}

	public void OnReturnedToPool()
	{
		_state = State.Pooled;

		_audioSource.Stop();

        // A full reset keeps fades, multipliers, looping and 2D blend from leaking into the next
        // fetch.
        ResetInternalValues();
		ResetAudioSource();
		ResetPlayRoutines();

		gameObject.SetActive(false);
	}

	public void ReturnToPool()
	{
        // FetchFromPool never clears this flag, so it must be cleared here, or the next user would
        // inherit the reservation.
        _isReserved = false;

		SoundManager.Instance.ReturnToPool(this);
	}

    /// <summary>
    /// Sets the audibility of the sound, from 0.0 (inaudible) to 1.0 (max volume).
    /// </summary>
    /// <param name="volume">A value of 0.0 (inaudible) to 1.0 (max volume).</param>
	public void SetVolume(float volume)
	{
        // Clamped to 0..1. Pitch and both multipliers are not clamped.
        _volume = Mathf.Clamp01(volume);
	}

	public void SetPitch(float pitch)
	{
        _pitch = pitch;
	}

    /// <summary>
    /// Sets whether the sound is to be looped or not.
    /// </summary>
    /// <param name="looping">Whether to loop or not.</param>
	public void SetLooping(bool looping)
	{
        _audioSource.loop = looping;
	}

	public void SetVolumeMultiplier(float volumeMultiplier)
	{
        _volumeMultiplier = volumeMultiplier;
	}

	public void SetPitchMultiplier(float pitchMultiplier)
	{
        _pitchMultiplier = pitchMultiplier;
	}
		
    public void Rewind()
    {
        _audioSource.time = 0;
    }

    /// <summary>
    /// Sets the position in the sample to play from.
    /// </summary>
    /// <param name="time">The time, in seconds, in the sample to set the playback position to.</param>
    /// <param name="adjustByPitch">Should the value of 'time' be adjusted so that the time alters at a constant speed, regardless of the pitch.</param>
    public void SetTime(float time, bool adjustByPitch = true)
    {
        // Time counts seconds of playback at the current pitch. Example: at pitch 2, SetTime(1.5)
        // seeks to 3 s into the clip.
        if (adjustByPitch)
            _audioSource.time = time * this.GetCurrentPitch();
        else
            _audioSource.time = time;
    }

    /// <summary>
    /// Sets the position in the sample to play from. (Between 0.0 and 1.0)
    /// </summary>
    /// <param name="time">A normalized time value to set the playback position to. Expects 0.0 - 1.0.</param>
    /// <param name="adjustByPitch">Should the value of 'time' be adjusted so that the time alters at a constant speed, regardless of the pitch?</param>
    public void SetNormalizedTime(float time, bool adjustByPitch = true)
    {
        // Without a clip the call does nothing. Time is clamped to 0..1 before being scaled by the
        // clip length.
        if (_audioSource.clip != null)
        {
            if (adjustByPitch)
                _audioSource.time = Mathf.Lerp(0.0f, _audioSource.clip.length, Mathf.Clamp01(time)) * this.GetCurrentPitch();
            else
                _audioSource.time = Mathf.Lerp(0.0f, _audioSource.clip.length, Mathf.Clamp01(time));
        }
    }

    /// <summary>
    /// Sets a new linear fade to be applied at the beginning of the sound. By default, the fade is from silence to full volume.
    /// </summary>
    /// <param name="length">The length of the fade, in seconds.</param>
    public void SetBeginningFade(float length)
    {
        SetBeginningFade(length, 0.0f, 1.0f);
    }

    /// <summary>
    /// Sets a new linear fade to be applied at the beginning of the sound.
    /// </summary>
    /// <param name="length">The length of the fade, in seconds.</param>
    /// <param name="startVolume">Sets the volume value the fade should begin at. 1.0 is full volume, 0.0 is silence.</param>
    /// <param name="endVolume">Sets the volume value the fade should end at. 1.0 is full volume, 0.0 is silence.</param>
    public void SetBeginningFade(float length, float startVolume, float endVolume)
    {
        _beginningFade = new Fade(length, startVolume, endVolume, true);
    }

    /// <summary>
    /// Sets a new linear fade to be applied at the end of the sound. By default, the volume range is 0.0 to 1.0.
    /// </summary>
    /// <param name="length">The length of the fade, in seconds.</param>
    public void SetEndFade(float length)
    {
        SetEndFade(length, 0.0f, 1.0f);
    }

    /// <summary>
    /// Sets a new linear fade to be applied at the end of the sound.
    /// </summary>
    /// <param name="length">The length of the fade, in seconds.</param>
    /// <param name="startVolume">Sets the volume value the fade should begin at. 1.0 is full volume, 0.0 is silence.</param>
    /// <param name="endVolume">Sets the volume value the fade should end at. 1.0 is full volume, 0.0 is silence.</param>
    public void SetEndFade(float length, float startVolume, float endVolume)
    {
        _endFade = new Fade(length, startVolume, endVolume, false);
    }

    /// <summary>
    /// Removes the current fade, if any, from the beginning of the sound.
    /// </summary>
    public void RemoveBeginningFade()
    {
        _beginningFade = null;
    }

    /// <summary>
    /// Removes the current fade, if any, from the end of the sound.
    /// </summary>
    public void RemoveEndFade()
    {
        _endFade = null;
    }


	/// <summary>
	/// A linear volume envelope over the start or the end of the clip, in seconds.
	/// </summary>
	private class Fade
	{
		private float _length;
		private FloatRange _volumeRange;
		private bool _isBeginningFade;

        public Fade(float length, float startVolume, float endVolume, bool isBeginningFade)
        {
            // Volumes are clamped to 0..1, but length is not. Length must be positive, because
            // SampleVolume divides by it.
            _volumeRange = new FloatRange(Mathf.Clamp01(startVolume), Mathf.Clamp01(endVolume));
            _isBeginningFade = isBeginningFade;
            _length = length;
		}
		
		/// <summary>
		/// For an end fade with clip 10 and length 2, the range argument runs from 1 at time 8 down
		/// to 0 at time 10.
		/// </summary>
		public float SampleVolume(float time, float clipLength)
		{
            if (_isBeginningFade)
                return _volumeRange.GetValue(time / _length);
            else
                return _volumeRange.GetValue(1.0f - (time - clipLength + _length) / _length);
		}
	}

	private enum State
	{
		Pooled,
		Fetched,
		WaitingForDelayedPlay,
		Playing,
		Paused
	}
}
