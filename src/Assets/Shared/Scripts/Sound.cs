using UnityEngine;

/// <summary>
/// Interface to play sound effects.
/// </summary>
public static class Sound
{
    /// <summary>
    /// Cue values are indexes into SoundManager's bank array, so they depend on the order in which
    /// Resources.LoadAll returns the banks.
    /// </summary>
    public const int DeniedPurchase = 4;
    public const int SockMonolith = 5;

    public static class Sfx
    {
        public const int ResearchComplete = 6;
    }

    /// <summary>
    /// Initializes the sound system. Turns the 'SoundManager' into a 'AutoSingletonBehaviour'.
    /// </summary>
    /// <param name="dontDestroyOnLoad">Whether to call DontDestroyOnLoad on the 'SoundManager'.</param>
    public static void Initialize(bool dontDestroyOnLoad = true)
    {
        // Only the first call has any effect. Later calls are ignored, even if they pass a
        // different flag.
        SoundManager.Initialize(dontDestroyOnLoad);
    }

    /// <summary>
    /// Fetch an instance from the sound pool. 
    /// This instance is not ready to be played until 'Play' is called, so it can be set up for playing. 
    /// The user can return the instance to the pool manually when finished with it.
    /// </summary>
    /// <param name="soundCue">The 'int' representation of a 'SoundCue' constant.</param>
    public static SoundInstance Fetch(int soundCue)
    {
        // The tag is not passed here, so the instance gets the default tag and that tag's volume
        // multiplier.
        return SoundManager.Instance.FetchFromPool(SoundManager.Instance.GetSoundBank(soundCue));
    }

    /// <summary>
    /// Fetch an instance from the sound pool. 
    /// This instance is not ready to be played until 'Play' is called, so it can be set up for playing. 
    /// The user can return the instance to the pool manually when finished with it.
    /// </summary>
    /// <param name="soundBank">The 'SoundBank' to be assigned to the 'SoundInstance'.</param>
    public static SoundInstance Fetch(SoundBank soundBank)
    {
        return SoundManager.Instance.FetchFromPool(soundBank);
    }

	/// <summary>
	/// Reserve an instance from the sound pool. This means that 'Stop' does not return it to the pool. You must call 'ReturnToPool'.
	/// </summary>
	/// <param name="soundCue">The 'int' representation of a 'SoundCue' constant.</param>
	public static SoundInstance Reserve(int soundCue)
	{
		return SoundManager.Instance.ReserveFromPool(SoundManager.Instance.GetSoundBank(soundCue));
	}

	/// <summary>
	/// Reserve an instance from the sound pool. This means that 'Stop' does not return it to the pool. You must call 'ReturnToPool'.
	/// </summary>
	/// <param name="soundBank">The 'SoundBank' to be assigned to the 'SoundInstance'.</param>
	public static SoundInstance Reserve(SoundBank soundBank)
	{
		return SoundManager.Instance.ReserveFromPool(soundBank);
	}

    /// <summary>
    /// Create a new sound instance using a clip from the specified sound bank, and play it with the specified parameters.
    /// </summary>
    /// <param name="soundCue">The 'int' representation of a 'SoundCue' constant.</param>
    /// <param name="position">The position from which to play the sound.</param>
    /// <param name="delay">Playback delay time, in seconds.</param>
    /// <param name="tag">The audio tag of this sound, for grouping purposes.</param>
    /// <returns>The 'SoundInstance' playing the sound.</returns>
    public static SoundInstance Play(int soundCue, Vector3 position, float delay = 0.0f, string tag = SoundManager.DEFAULT_TAG)
    {
        // Each call fetches a new pooled instance. Once its clip stops playing, the instance
        // returns itself to the pool and may be reused. Callers should not keep using it after
        // that.
        return SoundManager.Instance.PlayBank3D(SoundManager.Instance.GetSoundBank(soundCue), position, delay, tag);
    }

    /// <summary>
    /// Create a new sound instance using a clip from the specified sound bank, and play it with the specified parameters.
    /// </summary>
    /// <param name="soundCue">The 'int' representation of a 'SoundCue' constant.</param>
    /// <param name="delay">Playback delay time, in seconds.</param>
    /// <param name="tag">The audio tag of this sound, for grouping purposes.</param>
    /// <returns>The 'SoundInstance' playing the sound.</returns>
    public static SoundInstance Play(int soundCue, float delay = 0.0f, string tag = SoundManager.DEFAULT_TAG)
    {
        // A 2D sound: spatial blend is set to 0 and position is ignored.
        return SoundManager.Instance.PlayBank2D(SoundManager.Instance.GetSoundBank(soundCue), delay, tag);
    }

    /// <summary>
    /// Create a new sound instance using a clip from the specified sound bank, and play it with the specified parameters.
    /// </summary>
    /// <param name="soundBank">The 'SoundBank' to be assigned to the 'SoundInstance'.</param>
    /// <param name="position">The position from which to play the sound.</param>
    /// <param name="delay">Playback delay time, in seconds.</param>
    /// <param name="tag">The audio tag of this sound, for grouping purposes.</param>
    /// <returns>The 'SoundInstance' playing the sound.</returns>
    public static SoundInstance Play(SoundBank soundBank, Vector3 position, float delay = 0.0f, string tag = SoundManager.DEFAULT_TAG)
    {
        return SoundManager.Instance.PlayBank3D(soundBank, position, delay, tag);
    }

    /// <summary>
    /// Create a new sound instance using a clip from the specified sound bank, and play it with the specified parameters.
    /// </summary>
    /// <param name="soundBank">The 'SoundBank' to be assigned to the 'SoundInstance'.</param>
    /// <param name="delay">Playback delay time, in seconds.</param>
    /// <param name="tag">The audio tag of this sound, for grouping purposes.</param>
    /// <returns>The 'SoundInstance' playing the sound.</returns>
    public static SoundInstance Play(SoundBank soundBank, float delay = 0.0f, string tag = SoundManager.DEFAULT_TAG)
    {
        return SoundManager.Instance.PlayBank2D(soundBank, delay, tag);
    }

}
