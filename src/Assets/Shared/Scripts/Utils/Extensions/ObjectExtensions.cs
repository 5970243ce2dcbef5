/// <summary>
/// Extension form of the 'is' type test, usable on any object.
/// </summary>
public static class ObjectExtensions
{
	public static bool IsTypeOf<T>(this object obj)
	{
		return obj is T;
	}
}
