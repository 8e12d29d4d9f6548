/*
 * Holds one language's tag-to-string table, parsed on first use from a text asset of key=value
 * lines, and lets callers look up, add or export entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[Serializable]
public class Language {
	public string Code;
	public TextAsset StringFile;
	private Dictionary<string, string> _strings;

	public string GetString(string tag) {
		if (_strings == null) {
			LoadLanguage();
		}
		if (_strings.ContainsKey(tag)) {
			return _strings[tag];
		}
		return string.Empty;
	}

	public void LoadLanguage() {
		_strings = new Dictionary<string, string>();
		
		if (StringFile == null || StringFile.text == string.Empty) {
			return;
		}
		
		string[] lines = StringFile.text.Split('\n');
		foreach( string line in lines ) {
			// Splits on the first '=' only, so values may hold '='; e.g. 'A=b=c' gives key A and
			// value 'b=c'. TrimEnd drops a trailing carriage return.
			string[] pair = line.TrimEnd('\r').Split(new[] { '=' }, 2);
			
			if (pair.Length < 2 || pair[0] == string.Empty)
				continue;
			// Dictionary.Add throws if the file repeats a key.
			_strings.Add(pair[0], Regex.Unescape(pair[1]));
		}
	}

	public List<string> SaveLanguage() {
		List<string> lines = new List<string>();
		if (_strings == null)
			return lines;
		foreach( KeyValuePair<string, string> p in _strings ) {
			lines.Add(p.Key+"="+p.Value.Replace("\\", "\\\\").Replace("\n", "\\n"));
		}
		return lines;
	}

	public void AddEntry(string tag, string value) {
		if (_strings == null)
			LoadLanguage();
		if (!_strings.ContainsKey(tag)) {
			_strings.Add(tag, value);
		} else {
			_strings[tag] = value;
		}
	}
}
