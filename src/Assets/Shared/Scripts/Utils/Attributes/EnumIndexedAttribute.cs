using System;
using UnityEngine;

// An array field with one element per member of the enum, indexed by (int)member.
public class EnumIndexedAttribute : PropertyAttribute
{
	private Type _enumType;

	public Type EnumType { get { return _enumType; } }

	public EnumIndexedAttribute(Type enumType)
	{
		_enumType = enumType;
	}
}
