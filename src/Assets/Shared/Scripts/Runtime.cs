/*
 * Short accessors for whether the game runs in the editor or as a debug build.
 */
using UnityEngine;

public static class Runtime
{
	public static bool IsEditor { get { return Application.isEditor; } }
	public static bool IsDebug { get { return Debug.isDebugBuild; } }
}
