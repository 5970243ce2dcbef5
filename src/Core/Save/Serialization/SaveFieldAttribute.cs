using System;

// Marks a field (of a component or of a plain savable object) to be written to save files by JSONConverter.
[AttributeUsage(AttributeTargets.Field)]
public class SaveFieldAttribute : Attribute
{
}
