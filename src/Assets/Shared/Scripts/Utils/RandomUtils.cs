using System.Collections.Generic;
using UnityEngine;

public static class RandomUtils
{
	public static T Choose<T>(this IList<T> choices)
	{
		return choices[Random.Range(0, choices.Count)];
	}

	// Chooses among the choices that are not excluded; if every choice is excluded, among all of them.
	public static T ChooseExluding<T>(IList<T> choices, params T[] excludedChoices)
	{
		List<T> allowed = new List<T>();
		for (int i = 0; i < choices.Count; i++)
		{
			if (System.Array.IndexOf(excludedChoices, choices[i]) < 0)
			{
				allowed.Add(choices[i]);
			}
		}
		return allowed.Count > 0 ? Choose(allowed) : Choose(choices);
	}

	public static bool CoinToss()
	{
		return Random.Range(0, 2) == 0;
	}
}
