/// <summary>
/// Fixed-capacity ring buffer in which each Push past capacity overwrites the oldest slot; index 0
/// is always the newest item.
/// </summary>
public class RollingStack<T>
{
	private T[] _items;
	private int _newest = -1;
	private int _count;

	public int Count { get { return _count; } }

	/// <summary>
	/// Example: capacity 3 after pushing a, b, c, d leaves _newest at 0, so [0] is d, [1] is c and
	/// [2] is b.
	/// </summary>
	public T this[int index] { get { return _items[(_newest - index + _items.Length) % _items.Length]; } }

	public RollingStack(int capacity)
	{
		_items = new T[capacity];
	}

	public void Push(T value)
	{
		_newest = (_newest + 1) % _items.Length;
		_items[_newest] = value;
		if (_count < _items.Length)
		{
			_count++;
		}
	}
}
