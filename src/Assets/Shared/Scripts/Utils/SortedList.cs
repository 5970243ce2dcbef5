/*
 * List kept in ascending order by a comparer. Add inserts each item in its place, and Resort
 * restores the order by insertion sort after the items' keys have changed in place.
 */
using System.Collections.Generic;

public class SortedList<T>
{
	private List<T> _items = new List<T>();
	private IComparer<T> _comparer;

	public int Count { get { return _items.Count; } }

	public T this[int index] { get { return _items[index]; } }

	public SortedList(IComparer<T> comparer)
	{
		_comparer = comparer;
	}

	public void Add(T item)
	{
		int index = _items.Count;
		// Steps back only while the new item is strictly smaller, so equal items go after existing
		// ones, and adding in ascending order costs one comparison.
		while (index > 0 && _comparer.Compare(item, _items[index - 1]) < 0)
		{
			index--;
		}
		_items.Insert(index, item);
	}

	public void Remove(T item)
	{
		// Matches by the list's default equality, not by the comparer.
		_items.Remove(item);
	}

	public void RemoveAt(int index)
	{
		_items.RemoveAt(index);
	}

	public void Resort()
	{
		for (int i = 1; i < _items.Count; i++)
		{
			T item = _items[i];
			int j = i;
			// Strict less-than keeps equal items in their order, and a list that is almost in
			// order is resorted in close to linear time.
			for (; j > 0 && _comparer.Compare(item, _items[j - 1]) < 0; j--)
			{
				_items[j] = _items[j - 1];
			}
			_items[j] = item;
		}
	}
}
