using System;
using UnityEngine;

// An array field with one element per member of the enum, indexed by (int)member.
public class EnumIndexedAttribute : PropertyAttribute
{
	public EnumIndexedAttribute(Type enumType)
	{
	}
}
