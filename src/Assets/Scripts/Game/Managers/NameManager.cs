/*
 * Singleton that maps each Commodity to a display name from an enum-indexed array, and rewrites
 * text so that commodity placeholders become those names.
 */
using UnityEngine;
using System.Text;

public class NameManager : SingletonBehaviour<NameManager>
{
	[SerializeField, EnumIndexed(typeof(Commodity))] private string[] _commodityNames;
	public string GetCommodityName (Commodity commodity) {
		return _commodityNames[(int) commodity];
	}
	
	public static string RenamePlaceholders(string text)
	{
		// Placeholders look like !<Commodity>!
		StringBuilder sb = new StringBuilder(text);
		int commoditiesAmount = EnumUtils.GetCount<Commodity>();
		
		for (int i = 0; i < commoditiesAmount; i++) {
			// A placeholder such as !<X>! for commodity X becomes that commodity's configured
			// name; this needs the NameManager instance to exist.
			sb.Replace("!<" + ((Commodity) (i)).ToString() + ">!", NameManager.Instance.GetCommodityName((Commodity) (i)));
		}
		return sb.ToString();
	}
}
