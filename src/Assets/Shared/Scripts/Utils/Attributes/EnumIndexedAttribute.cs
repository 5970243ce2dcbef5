using System;
using UnityEngine;

/// <summary>
/// Inspector marker naming the enum type for a property drawer keyed on this attribute.
/// </summary>
public class EnumIndexedAttribute : PropertyAttribute
{
	public EnumIndexedAttribute(Type enumType)
	{
	}
}
