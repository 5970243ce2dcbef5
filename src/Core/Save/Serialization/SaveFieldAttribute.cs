/*
 * Marker attribute for fields only, carrying no data; GameSession tags its saved fields with it.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class SaveFieldAttribute : Attribute
{
}
