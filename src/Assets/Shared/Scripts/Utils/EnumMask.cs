/*
 * Builds and tests int bit masks over enum values, giving each value v the bit 1 << v. Values 0
 * and 2 give mask 5. Values must lie in 0..31 to get their own bit.
 */
using System;

public static class EnumMask
{
	public const int Nothing = 0;
	public const int Everything = ~0;

	public static T Create<T>(params T[] flags) where T : struct, Enum
	{
		T mask = default(T);
		for (int i = 0; i < flags.Length; i++)
		{
			SetFlagTrue(ref mask, flags[i]);
		}
		return mask;
	}

	public static void SetFlagTrue<T>(ref T mask, T flag) where T : struct, Enum
	{
		// The combined number is converted back to T even when no member has that value.
		mask = (T)Enum.ToObject(typeof(T), Convert.ToInt32(mask) | Bit(flag));
	}

	public static bool IsFlagTrue<T>(T mask, T flag) where T : struct, Enum
	{
		return (Convert.ToInt32(mask) & Bit(flag)) != 0;
	}

	public static bool Contains<T>(this T mask, T flag) where T : struct, Enum
	{
		return IsFlagTrue(mask, flag);
	}

	private static int Bit<T>(T flag) where T : struct, Enum
	{
		return 1 << Convert.ToInt32(flag);
	}
}
