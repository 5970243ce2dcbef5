/*
 * Groups instances by their exact runtime type in a dictionary of lists, so callers can fetch
 * every instance of a type, with or without its subclasses. Add creates a list for a type the
 * first time it is seen; Remove leaves emptied lists in place.
 */
using System;
using System.Collections.Generic;

public class TypeInstanceCollection<T>
{
	private Dictionary<Type, List<T>> _instancesByType = new Dictionary<Type, List<T>>();

	public void Add(T instance)
	{
		List<T> instances;
		// The key is the instance's own runtime type, not T, so a subclass instance is filed under
		// its subclass. A null instance throws here.
		if (!_instancesByType.TryGetValue(instance.GetType(), out instances))
		{
			instances = new List<T>();
			_instancesByType.Add(instance.GetType(), instances);
		}
		instances.Add(instance);
	}

	public void Remove(T instance)
	{
		List<T> instances;
		if (_instancesByType.TryGetValue(instance.GetType(), out instances))
		{
			instances.Remove(instance);
		}
	}

	public U[] GetInstances<U>(bool includeDerivedTypes) where U : T
	{
		List<U> result = new List<U>();
		foreach (KeyValuePair<Type, List<T>> pair in _instancesByType)
		{
			// Without includeDerivedTypes only the exact key matches, so asking for a base class
			// skips instances stored under subclasses, and asking for an interface finds nothing.
			if (pair.Key == typeof(U) || (includeDerivedTypes && typeof(U).IsAssignableFrom(pair.Key)))
			{
				for (int i = 0; i < pair.Value.Count; i++)
				{
					result.Add((U)pair.Value[i]);
				}
			}
		}
		return result.ToArray();
	}
}
