/*
 * Holds one shared read-only string, "Matter", as a static field.
 */
using UnityEngine;

public static class Symbols
{
    public static readonly string Matter = "Matter";
}
