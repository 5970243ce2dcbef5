using System.Globalization;
using System.Text.RegularExpressions;

public static class StringExtensions
{
	// "DustTree" -> "Dust Tree", "UIManager" -> "UI Manager"; text that already has spaces is unchanged.
	public static string SplitCamelCase(this string text)
	{
		return Regex.Replace(text, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
	}

	// Each word capitalised, the rest in lower case: "LEVEL1" -> "Level1", "dust fields" -> "Dust Fields".
	public static string Titelize(this string text)
	{
		return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant());
	}

	public static bool IsNullOrEmpty(this string text)
	{
		return string.IsNullOrEmpty(text);
	}
}
