using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Manages requests to play sounds.
/// </summary>
public class SoundManager : AutoSingletonBehaviour<SoundManager>
{
	/// <summary>
	/// The index equals the cue value, in the order returned by Resources.LoadAll.
	/// </summary>
	private SoundBank[] _soundBanks;

	/// <summary>
	/// A stack, so the most recently returned instance is reused first.
	/// </summary>
	private Stack<SoundInstance> _inactiveInstances = new Stack<SoundInstance>();
	private List<SoundInstance> _activeInstances = new List<SoundInstance>();
    /// <summary>
    /// Values are boxed floats. Readers unbox them with a float cast, so only floats may be stored.
    /// </summary>
    private Hashtable _tagVolumes = new Hashtable(3);

	private static bool _isInitialized = false;

    private const int INITIAL_POOL_SIZE = 20;
    public const string DEFAULT_TAG = "AudioSound";
    public const string MASTER_TAG = "AudioMaster";

	public override void Awake()
	{
		base.Awake();

		_soundBanks = Resources.LoadAll<SoundBank>(string.Empty);

        // The pool is pre-filled so that early sounds do not create objects. Beyond this, it grows
        // one instance at a time.
        for (int i = 0; i < INITIAL_POOL_SIZE; i++)
            ExpandPool();

        // The master tag must exist before any fetch, because GetFullVolume reads it without a key
        // check.
        SetTagVolume(MASTER_TAG, 1.0f);
	}

    void Start()
    {
        // An instance created without Initialize is still made persistent. Initialize with false
        // sets the flag first, which keeps this from running.
        if (!_isInitialized)
            DontDestroyOnLoad(Instance.gameObject);
    }

	void ExpandPool()
	{
		GameObject soundObject = new GameObject("Sound Instance");
		soundObject.transform.parent = transform;
		soundObject.transform.position = Vector3.zero;
		// The AudioSource must be added before SoundInstance, whose Awake runs inside AddComponent
		// and looks it up.
		soundObject.AddComponent<AudioSource>();

		_inactiveInstances.Push(soundObject.AddComponent<SoundInstance>());
	}

    /// <summary>
    /// Turns the 'SoundManager' into a 'AutoSingletonBehaviour'.
    /// </summary>
    /// <param name="dontDestroyOnLoad">Whether to call 'DontDestroyOnLoad' on the 'SoundManager'.</param>
	public static void Initialize(bool dontDestroyOnLoad)
	{
		if (!_isInitialized)
		{
            SoundManager.EnsureInstanceExists();

			if (dontDestroyOnLoad)
				DontDestroyOnLoad(Instance.gameObject);

            // A static flag, so it survives scene loads.
            _isInitialized = true;
		}
	}

    /// <summary>
    /// Fetch an instance from the sound pool.
    /// This instance is not ready to be played until 'Play' is called.
    /// This means that it can be set up for playing even if it starts out as silent.
    /// </summary>
    /// <param name="soundBank">The SoundBank to be assigned to the SoundInstance.</param>
    /// <param name="tag">The audio tag of the sound, for grouping purposes.</param>
	public SoundInstance FetchFromPool(SoundBank soundBank, string tag = DEFAULT_TAG)
	{
		// The pool grows on demand and never shrinks.
		if (_inactiveInstances.Count == 0)
			ExpandPool();

		SoundInstance soundInstance = _inactiveInstances.Pop();
		soundInstance.OnFetchedFromPool(soundBank, tag);
		_activeInstances.Add(soundInstance);

		return soundInstance;
	}

    /// <summary>
    /// Reserve an instance from the sound pool. This means that 'Stop' does not return it to the pool. 
    /// You must use return it to the pool manually, by calling 'ReturnToPool'.
    /// </summary>
	public SoundInstance ReserveFromPool(SoundBank soundBank, string tag = DEFAULT_TAG)
	{
		SoundInstance instance = FetchFromPool(soundBank, tag);
		instance.SetReserved(true);
		return instance;
	}

	public void ReturnToPool(SoundInstance sound)
	{
		// Guards against a double return, which would push the same instance twice and hand it to
		// two callers.
		if (sound.IsPooled)
			return;

		_activeInstances.Remove(sound);

		sound.OnReturnedToPool();
		_inactiveInstances.Push(sound);
	}

	public SoundInstance PlayBank3D(SoundBank soundBank, Vector3 position, float delay = 0.0f, string tag = DEFAULT_TAG)
	{
		SoundInstance soundInstance = FetchFromPool(soundBank, tag);
		soundInstance.Play(position, delay);
		return soundInstance;
	}

    public SoundInstance PlayBank2D(SoundBank soundBank, float delay = 0f, string tag = DEFAULT_TAG)
    {
        SoundInstance soundInstance = FetchFromPool(soundBank, tag);
        soundInstance.Play(delay);
        return soundInstance;
    }

	public SoundBank GetSoundBank(int soundCue)
	{
		// There is no bounds check, so an unknown cue throws.
		return _soundBanks[soundCue];
	}

    public void SetTagVolume(string tag, float newVolume)
    {
        if (_tagVolumes.ContainsKey(tag))
            _tagVolumes[tag] = newVolume;
        else
            _tagVolumes.Add(tag, newVolume);

        // A master change updates every active instance. Any other tag updates only the instances
        // using it.
        for (int i = 0; i < _activeInstances.Count; i++)
            if (_activeInstances[i].VolumeTag == tag || tag == MASTER_TAG)
                _activeInstances[i].SetVolumeMultiplier(GetFullVolume(_activeInstances[i].VolumeTag));
    }

    public float GetTagVolume(string tag)
    {
        // Unknown tags count as full volume.
        if (_tagVolumes.ContainsKey(tag))
            return (float)_tagVolumes[tag];
        else
            return 1.0f;
    }

    public float GetFullVolume(string tag)
    {
        return GetTagVolume(tag)*(float)_tagVolumes[MASTER_TAG];
    }
}
