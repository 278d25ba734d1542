/*
 * Rewrites MusicManager.ini each time a scene starts or another level loads, as blocks of ***,
 * name=, path= and volume= lines for the current scene, with each volume looked up by name in
 * AllMusicSetting.dll.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class MusicManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		UpdateMusicDirectory();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnLevelWasLoaded()
	{
		UpdateMusicDirectory();
	}

	void UpdateMusicDirectory()
	{
		List<string> ListData = new List<string>();
		switch (Application.loadedLevelName)
		{
		case "Menu":
			ListData.Add("***");
			ListData.Add("name=Фоновая музыка");
			ListData.Add("path=Assets/Resources/Music/Fon.mp3");
			ListData.Add("volume=" + GetVolume("Фоновая музыка"));

			ListData.Add("***");
			ListData.Add("name=Нажатие кнопки");
			ListData.Add("path=Assets/Resources/Music/Button.mp3");
			ListData.Add("volume=" + GetVolume("Нажатие кнопки"));
			break;
		// These scenes, and any scene not listed, add no entries, so the ini file is written
		// empty.
		case "Game":
		case "TripleGame":
			break;
		}
		File.WriteAllLines("MusicManager.ini", ListData.ToArray());
	}

	/// <summary>
	/// Marks the first line whose value equals name, then returns the first volume= line from there
	/// on. Lines without exactly one '=' are skipped. A missing file or no match gives 0. Example:
	/// name=X followed by volume=5 gives 5.
	/// </summary>
	int GetVolume(string name)
	{
		string[] Music = null;
		if (File.Exists("AllMusicSetting.dll"))
		{
			Music = File.ReadAllLines("AllMusicSetting.dll");
		}
		if (Music == null) return 0;
		Boolean flag = false;
		for (int i = 0; i < Music.Length; i++)
		{
			if (Music[i].Split('=').Length == 2)
			{
				if (Music[i].Split('=')[1] == name) flag = true;
				if (flag && Music[i].Split('=')[0] == "volume") return int.Parse(Music[i].Split('=')[1]);
			}
		}
		return 0;
	}
}
