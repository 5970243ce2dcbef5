/*
 * Each frame, shows the occupied or empty sprite according to whether the parent WorkerHome
 * reports its worker as AtHome.
 */
using UnityEngine;

public class WorkerHomeSprite : BuildingSprite
{
	[SerializeField] Sprite _workerInSprite;
	[SerializeField] Sprite _workerOutSprite;

	WorkerHome _home;
	SpriteRenderer _renderer;

	void Start()
	{
		_home = GetComponentInParent<WorkerHome>();
		_renderer = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		if (_home.WorkerState == WorkerState.AtHome)
		{
			_renderer.sprite = _workerInSprite;
		}
		else
		{
			_renderer.sprite = _workerOutSprite;
		}
	}
}
