/*
 * Plays the building's construction sound bank once on Start, unless a scene is currently loading.
 */
using UnityEngine;

public class BuildingSounds : BuildingComponent 
{
	[SerializeField] SoundBank _onBuildSounds;

	public void Start()
	{
		if (!SceneLoader.Instance.IsCurrentlyLoading && _onBuildSounds != null)
		{
			SoundManager.Instance.PlayBank2D(_onBuildSounds, 0f, "AudioSound");
		}
	}
}
