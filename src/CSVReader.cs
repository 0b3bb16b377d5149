/*
 * Turns semicolon-separated text assets into rows, using the first line as the header and skipping
 * lines whose first field is empty. Read returns header-keyed rows and converts values to int or
 * float where possible, while ReadAndParse keys each row by its first column and keeps the values
 * as strings.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class CSVReader
{
	/// <summary>
	/// Matches a semicolon only when an even number of double quotes follows it, so separators
	/// inside quoted fields stay: a;"b;c";d splits into a, "b;c" and d.
	/// </summary>
	static string SPLIT_RE = @";(?=(?:[^\""]*\""[^\""]*\"")*(?![^\""]*\""))";
	static string LINE_SPLIT_RE = @"\r\n|\n|\r";
	static char[] TRIM_CHARS = { '"' };
	
	public static List<Dictionary<string, object>> Read(string file)
	{
		var list = new List<Dictionary<string, object>>();
		TextAsset data = Resources.Load (file) as TextAsset;
		
		var lines = Regex.Split (data.text, LINE_SPLIT_RE);
		
		if(lines.Length <= 1) return list;
		
		var header = Regex.Split(lines[0], SPLIT_RE);
		for(var i=1; i < lines.Length; i++) {
			
			var values = Regex.Split(lines[i], SPLIT_RE);
			if(values.Length == 0 ||values[0] == "") continue;
			
			var entry = new Dictionary<string, object>();
			// Fields past the header's length are dropped, and a short row simply lacks the later
			// keys.
			for(var j=0; j < header.Length && j < values.Length; j++ ) {
				string value = values[j];
				// Strips every leading and trailing double quote and removes all backslashes, so a
				// quoted field "12" becomes 12.
				value = value.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", "");
				object finalvalue = value;
				int n;
				float f;
				// Int is tried first, so 3 stays an int and 2.5 becomes a float; anything else
				// stays a string.
				if(int.TryParse(value, out n)) {
					finalvalue = n;
				} else if (float.TryParse(value, out f)) {
					finalvalue = f;
				}
				entry[header[j]] = finalvalue;
			}
			list.Add (entry);
		}
		return list;
	}

    public static Dictionary<string, Dictionary<string, string>> ReadAndParse(TextAsset data) {
        var dict = new Dictionary<string, Dictionary<string, string>>();

        var lines = Regex.Split(data.text, LINE_SPLIT_RE);

        if (lines.Length <= 1) return dict;

        var header = Regex.Split(lines[0], SPLIT_RE);
        for (var i = 1; i < lines.Length; i++) {
            var values = Regex.Split(lines[i], SPLIT_RE);
            if (values.Length == 0 || values[0] == "") continue;

            string key = values[0];
            Dictionary<string, string> row = new Dictionary<string, string>();
            // Column 0 is the row key, so the values start at column 1.
            for (var j = 1; j < header.Length && j < values.Length; j++) {
                string value = values[j];
                value = value.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", "");
                row.Add(header[j], value);
            }
            // Dictionary.Add throws on a repeated first-column key.
            dict.Add(key, row);
        }
        return dict;
    }

    public static Dictionary<string,Dictionary<string,string>> ReadAndParse(string file) {
        TextAsset data = Resources.Load(file) as TextAsset;

        if (data == null) {
            Debug.LogError("Error loading File: " + file);
        }

        return ReadAndParse(data);
    }
    
}
