/*
 * Asset describing a family of interchangeable clips. Playback picks one clip at random and draws
 * volume and pitch from configured ranges. The mixer group and rolloff distances are passed
 * through as fixed settings.
 */
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Contains a group of similar sounds, and their audio settings and effects.
/// </summary>
public class SoundBank : ScriptableObject
{
    public const int Notification = 16;
    public const int Disaster = 17;
    public const int PopupOpen = 22;

    [SerializeField] 
    private AudioMixerGroup _outputMixer = null;

    [SerializeField] 
    private AudioClip[] _audioClips = null;

    /// <summary>
    /// Volume and pitch ranges default to single values, 0.5 and 1.0, so the random draws stay
    /// constant until the ranges are edited.
    /// </summary>
    [SerializeField] 
    private FloatRange _volumeRange = new FloatRange(0.5f, 0.5f);

    [SerializeField] 
    private FloatRange _pitchRange = new FloatRange(1.0f, 1.0f);

    [SerializeField] 
    private FloatRange _rolloffDistance = new FloatRange(1.0f, 500.0f);

    public int NumClips { get { return _audioClips.Length; } }

    public AudioMixerGroup OutputMixer { get { return _outputMixer; } }

    public float MinRolloffDistance { get { return _rolloffDistance.Min; } }
    public float MaxRolloffDistance { get { return _rolloffDistance.Max; } }

    public float GetRandomVolume() 
    {
        return _volumeRange.ChooseRandom();
    }

    public float GetRandomPitch()
    {
        return _pitchRange.ChooseRandom();
    }

    public AudioClip GetRandomClip()
    {
        // Returns null for a missing or empty clip array instead of choosing one.
        if (_audioClips == null || _audioClips.Length < 1)
            return null;
        return RandomUtils.Choose(_audioClips);
    }

    public void SetClips(AudioClip[] audioClips)
    {
        _audioClips = audioClips;
    }
}
