/*
 * Min-priority queue over an unsorted list: Enqueue appends in constant time, and Dequeue scans
 * every item for the smallest by the comparer.
 */
using System.Collections.Generic;

public class PriorityQueue<T>
{
	private List<T> _items = new List<T>();
	private IComparer<T> _comparer;

	public int Count { get { return _items.Count; } }

	public PriorityQueue(IComparer<T> comparer)
	{
		_comparer = comparer;
	}

	public void Enqueue(T item)
	{
		_items.Add(item);
	}

	public T Dequeue()
	{
		int smallest = 0;
		for (int i = 1; i < _items.Count; i++)
		{
			// Strict less-than keeps the earliest of equal items. An empty queue throws when it
			// reads _items[0].
			if (_comparer.Compare(_items[i], _items[smallest]) < 0)
			{
				smallest = i;
			}
		}
		T item = _items[smallest];
		// Moves the last item into the gap so removal happens at the end of the list.
		_items[smallest] = _items[_items.Count - 1];
		_items.RemoveAt(_items.Count - 1);
		return item;
	}
}
