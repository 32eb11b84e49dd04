/*
 * Downloads a text config when the component starts, parses it into a table keyed by section and
 * key, and answers lookups from that table. Start publishes the static instance and runs the
 * download coroutine. Once the download ends, whether or not it failed, the component sends itself
 * LoadedConfig.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Config : MonoBehaviour
{
	/// <summary>
	/// Value-type key, so equal section and key fields find the same hashtable entry.
	/// </summary>
	private struct SectionPair
	{
		public string Section;
		public string Key;
	}
	
	private static Config _instance;
	public static Config instance
	{
		get { return _instance; }
	}

	public bool showDebug = false;

	private string url;
	public string iniPath;
	public IEnumerator DownloadConfig(string path)
	{
		url = "https://www.config-host.example/RP3D/Master/Android/Config.txt";
		WWW download = new WWW(url);
		yield return download;

		if (null == download.error)
		{
			Parsing(download.text);
		}
		else
		{
			Print("download.error : " + download.error);
		}
		Print("DownloadConfig");
		// Sent even on a failed download, leaving the table empty.
		SendMessage("LoadedConfig");
	}

	void Parsing(string text)
	{
		string section = null;
		string comment = "#";
		SectionPair pair;
		string[] keyPair = null;
		string[] lines = text.Split('\n');
		
		foreach (var line in lines)
		{
			string newLine = line.Trim();
			if (newLine != String.Empty)
			{
				// A line such as "[Net]" sets section "Net" for the lines after it.
				if (newLine.StartsWith("[") && newLine.EndsWith("]"))
					section = newLine.Substring(1, newLine.Length - 2);
				else if (!newLine.StartsWith(comment))
				{
					// Limit 2 keeps later '=' in the value: "a=b=c" gives key "a", value "b=c".
					keyPair = newLine.Split(new char[]{'='}, 2);
					string value = null;
					
					if (null == section)
						section = "ROOT";
					pair.Section = section;
					pair.Key= keyPair[0];
					if (1 < keyPair.Length)
						value = keyPair[1];
					// A repeated key overwrites the earlier value, and a line with no '=' stores
					// null.
					keyPairs[pair] = value;
					Print("parsing = " + pair.Section + ", " + pair.Key + ", " + value);
				}
			}
		}
	}
	
	public string GetValue(string section, string key)
	{
		SectionPair pair;
		pair.Section = section;
		pair.Key = key;
		// An absent pair yields null.
		return (string)keyPairs[pair];
	}
	
	public int GetInt(string section, string key)
	{
		string value = GetValue(section, key);
		if (null == value || value.Length < 1)
			return 0;
		// Non-numeric text throws here.
		return int.Parse(value);
	}

	Hashtable keyPairs = new Hashtable();
	void Start ()
	{
		_instance = this;
		StartCoroutine(DownloadConfig(url));
	}

	void Print(string s)
	{
		if (showDebug)
			print(s);
	}
}
