/*
 * Inspector-serialisable pairing of a GameObject with a number, read-only once built; the code
 * gives the number no fixed meaning.
 */
using System;
using UnityEngine;

[Serializable]
public class GameObjectFloatPair
{
	[SerializeField]
	private GameObject _gameObject;
	[SerializeField]
	private float _float;

	public GameObject GameObject { get { return _gameObject; } }
	public float Float { get { return _float; } }

	public GameObjectFloatPair(GameObject gameObject, float value)
	{
		_gameObject = gameObject;
		_float = value;
	}
}
