/*
 * Holds an optional label, a scale value and string key-value pairs.
 */
using System.Collections.Generic;

sealed class Annotation
{
	public string? Label;
	public float Scale;
	/// <summary>
	/// Starts as an empty list, which keeps insertion order and allows duplicate keys.
	/// </summary>
	public List<KeyValuePair<string, string>> Pairs = new List<KeyValuePair<string, string>>();
}
