/*
 * Builds a dictionary of trimmed keys and values from a text asset's lines. ReadDictionaryFloat
 * turns the same pairs into floats through Utils.StrToFloat.
 */
using UnityEngine;
using System.Collections.Generic;

// Reads "key=value" lines; a "[Section]" line puts "Section/" before the keys that follow it; "#" starts a comment line
public class DictionaryReader
{
	TextAsset textAsset;

	public DictionaryReader(TextAsset textAsset)
	{
		this.textAsset = textAsset;
	}

	public Dictionary<string, string> ReadDictionary()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		string section = string.Empty;
		// Splitting on '\n' leaves a '\r' at the end of Windows lines, and the Trim below removes
		// it.
		foreach (string rawLine in textAsset.text.Split('\n'))
		{
			string line = rawLine.Trim();
			int eq = line.IndexOf('=');
			// The header test comes before the '=' test, so "[a=b]" sets the section "a=b/". eq >
			// 0 skips lines with no '=' and lines that begin with '='. A repeated key keeps its
			// last value.
			if (line.StartsWith("[") && line.EndsWith("]"))
				section = line.Substring(1, line.Length - 2) + "/";
			else if (eq > 0 && !line.StartsWith("#"))
				dictionary[section + line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		return dictionary;
	}

	public Dictionary<string, float> ReadDictionaryFloat()
	{
		Dictionary<string, float> dictionary = new Dictionary<string, float>();
		foreach (KeyValuePair<string, string> pair in ReadDictionary())
			dictionary[pair.Key] = Utils.StrToFloat(pair.Value, 1f);
		return dictionary;
	}
}
