/*
 * Weighted random choice. Items and weights sit in two parallel lists at matching indices, filled
 * from GameObjectFloatPair arrays, and Choose draws an item with probability proportional to its
 * weight.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProbabilitySet<T>
{
	private List<T> _items = new List<T>();
	private List<float> _weights = new List<float>();

	public static ProbabilitySet<GameObject> FromPairArray(GameObjectFloatPair[] pairs)
	{
		ProbabilitySet<GameObject> set = new ProbabilitySet<GameObject>();
		for (int i = 0; i < pairs.Length; i++)
		{
			set._items.Add(pairs[i].GameObject);
			set._weights.Add(pairs[i].Float);
		}
		return set;
	}

	public T Choose()
	{
		float totalWeight = 0f;
		for (int i = 0; i < _weights.Count; i++)
		{
			totalWeight += _weights[i];
		}
		// Example: with weights 1 and 3 the total is 4; a draw of 0.5 gives 2, which is above 1,
		// so 1 is subtracted; the remaining 1 is within 3 and the second item is picked.
		float choice = Random.value * totalWeight;
		T chosen = default(T);
		for (int i = 0; i < _items.Count; i++)
		{
			// Items with weight zero are never picked. An empty set returns default(T). If the
			// draw is left above the remaining weights, the last weighted item seen is kept.
			if (_weights[i] > 0f)
			{
				chosen = _items[i];
				if (choice <= _weights[i])
				{
					break;
				}
				choice -= _weights[i];
			}
		}
		return chosen;
	}

	public void Remove(T item)
	{
		// Removes only the first matching item, together with its weight.
		int index = _items.IndexOf(item);
		if (index >= 0)
		{
			_items.RemoveAt(index);
			_weights.RemoveAt(index);
		}
	}
}
