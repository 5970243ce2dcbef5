/*
 * Reuses instances of a prefab under one parent. The first ElementCount list entries are active
 * and the rest are inactive spares, so growing and shrinking mostly toggles GameObjects rather
 * than creating them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChildPool<T> where T : Component
{
	private Transform _parentTransform;
	private GameObject _elementPrefab;
	private List<T> _elements = new List<T>();
	private int _elementCount;

	public int ElementCount { get { return _elementCount; } }

	public T this[int index] { get { return _elements[index]; } }

	public ChildPool(Transform parentTransform, GameObject elementPrefab, int initialPoolSize = 5)
	{
		_parentTransform = parentTransform;
		_elementPrefab = elementPrefab;
		for (int i = 0; i < initialPoolSize; i++)
		{
			CreateElement();
		}
	}

	public void SetElementCount(int numElements)
	{
		while (_elements.Count < numElements)
		{
			CreateElement();
		}
		for (int i = 0; i < _elements.Count; i++)
		{
			_elements[i].gameObject.SetActive(i < numElements);
		}
		_elementCount = numElements;
	}

	public T Add()
	{
		if (_elementCount == _elements.Count)
		{
			CreateElement();
		}
		// The slot at _elementCount is the first spare, so it is activated and the count grows by
		// one.
		T element = _elements[_elementCount++];
		element.gameObject.SetActive(true);
		return element;
	}

	public void Remove(T element)
	{
		int index = _elements.IndexOf(element);
		if (index < 0 || index >= _elementCount)
		{
			return;
		}
		// Moving the removed element to the end keeps the active elements together at the front.
		// Removing index 1 of 3 active shifts the third down and leaves 2 active. Elements that
		// are not in the pool, or are already spares, are ignored.
		_elements.RemoveAt(index);
		_elements.Add(element);
		_elementCount--;
		element.gameObject.SetActive(false);
	}

	public void Clear()
	{
		SetElementCount(0);
	}

	private void CreateElement()
	{
		GameObject instance = Object.Instantiate(_elementPrefab);
		instance.transform.SetParent(_parentTransform, false);
		instance.SetActive(false);
		_elements.Add(instance.GetComponent<T>());
	}
}
