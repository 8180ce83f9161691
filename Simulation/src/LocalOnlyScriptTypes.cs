/*
 * Unity asset that holds a list of cube script names treated as local-only.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class LocalOnlyScriptTypes : ScriptableObject
{
	public List<string> localOnlyCubeScripts = new List<string>();
}
