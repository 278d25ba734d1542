using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Главное меню: выбор режима и его параметров, настройки, запуск игры
/// </summary>
public class Menu : MonoBehaviour
{
	public StateMenu state;

	public GUIChecked checkedSaveEmail;
	public bool loginEnterLoginError;
	public bool loginEnterPasswordError;
	public bool searchGameStarted;

	private static readonly TypeGame[] modes = { TypeGame.Classic, TypeGame.Poddavki, TypeGame.Izmena, TypeGame.Chapaev, TypeGame.Triple, TypeGame.Quest, TypeGame.Education };
	private static readonly int[] times = { 0, 30, 60, 120 };
	private static readonly string[] sets = { "Classic", "Knight" };

	private TypeGame mode = TypeGame.Classic;

	private GUIChecked checkedAI;
	private GUIComboBox comboLevel;
	private GUIComboBox comboTime;
	private GUIComboBox comboQuest;
	private GUIComboBox comboEducation;
	private string[] questFiles;
	private string[] educationFiles;
	private string questDescription = string.Empty;

	private GUIChecked checkedShadow;
	private GUIChecked checkedHelpes;
	private GUIChecked checkedSound;
	private GUITrackBar trackBrightness;
	private GUITrackBar trackSoundEffect;
	private GUIComboBox comboSetFigure;

	void Start()
	{
		PhotonServer.Instance.menu = this;
		// Язык по умолчанию - русский
		if (!PlayerPrefs.HasKey("Languge"))
			PlayerPrefs.SetString("Languge", "Russian");
		Data.ReadLanguageFile();
		Data.ReadAssetsBundle();
		state = (StateMenu)PlayerPrefs.GetInt("MenuState");

		float x = Screen.width / 2f, y = Screen.height / 5f, step = Screen.height / 11f;
		Rect comboRect = new Rect(x + Screen.width / 6f, 0, Screen.width / 6f, Screen.height / 20f);
		checkedSaveEmail = new GUIChecked(new Rect(), "Default/CheckBox", PlayerPrefs.GetString("SaveEmail") != string.Empty);
		checkedAI = new GUIChecked(new Rect(x, y + step, Screen.height / 25f, Screen.height / 25f), "Default/CheckBox", Data.AIEnabled);
		comboLevel = new GUIComboBox(new Rect(comboRect.x, y + step * 2, comboRect.width, comboRect.height), new string[] { "1", "2", "3" });
		comboLevel.CurrentText = Mathf.Clamp(Data.lvlAI, 0, 2);
		comboTime = new GUIComboBox(new Rect(comboRect.x, y + step * 3, comboRect.width, comboRect.height), new string[] { Data.GetText("Menu/NoTime"), "30", "60", "120" });

		questFiles = GetFiles("Quest");
		if (questFiles.Length > 0)
			comboQuest = new GUIComboBox(new Rect(x, y + step, Screen.width / 3f, comboRect.height), Array.ConvertAll(questFiles, n => Data.ConvertString(Path.GetFileNameWithoutExtension(n))));
		educationFiles = GetFiles("Education");
		if (educationFiles.Length > 0)
			comboEducation = new GUIComboBox(new Rect(x, y + step, Screen.width / 3f, comboRect.height), Array.ConvertAll(educationFiles, n => Path.GetFileNameWithoutExtension(n)));

		// Настройки
		float xSettings = Screen.width / 2f;
		checkedShadow = new GUIChecked(new Rect(xSettings, y, Screen.height / 25f, Screen.height / 25f), "Default/CheckBox", PlayerPrefs.HasKey("Shadow"));
		checkedHelpes = new GUIChecked(new Rect(xSettings, y + step, Screen.height / 25f, Screen.height / 25f), "Default/CheckBox", PlayerPrefs.HasKey("Helpes"));
		checkedSound = new GUIChecked(new Rect(xSettings, y + step * 2, Screen.height / 25f, Screen.height / 25f), "Default/CheckBox", PlayerPrefs.HasKey("Sound"));
		trackBrightness = new GUITrackBar(new Rect(xSettings, y + step * 3, Screen.width / 4f, Screen.height / 25f), "Default/TrackBar", PlayerPrefs.GetInt("Brightness", 50), 0, 100);
		trackSoundEffect = new GUITrackBar(new Rect(xSettings, y + step * 4, Screen.width / 4f, Screen.height / 25f), "Default/TrackBar", PlayerPrefs.GetInt("SoundEffectValue", 100), 0, 100);
		comboSetFigure = new GUIComboBox(new Rect(xSettings, y + step * 5, Screen.width / 4f, comboRect.height), Array.ConvertAll(sets, n => Data.GetText("Settings/" + n)));
		comboSetFigure.CurrentText = PlayerPrefs.GetString("SetFigure") == "Knight" ? 1 : 0;
	}

	/// <summary>
	/// Файлы папки данных игры
	/// </summary>
	private static string[] GetFiles(string folder)
	{
		string path = Application.persistentDataPath + "/" + folder;
		if (!Directory.Exists(path))
			return new string[0];
		string[] files = Directory.GetFiles(path);
		Array.Sort(files, StringComparer.Ordinal);
		return files;
	}

	void OnGUI()
	{
		GUILabel.GUIDraw(new Rect(0, Screen.height / 25f, Screen.width, Screen.height / 10f), "EpicChess", TextAnchor.MiddleCenter, "Bold");
		switch (state)
		{
			case StateMenu.Main:
				MainGUI();
				break;
			case StateMenu.Settings:
				SettingsGUI();
				break;
		}
	}

	/// <summary>
	/// Выбор режима и его параметров
	/// </summary>
	private void MainGUI()
	{
		float x = Screen.width / 2f, y = Screen.height / 5f, step = Screen.height / 11f, width = Screen.width / 6f, height = Screen.height / 20f;
		for (int i = 0; i < modes.Length; i++)
		{
			if (GUIButton.GUIDraw(new Rect(Screen.width / 10f, y + i * step, Screen.width / 4f, Screen.height / 14f), "Mode" + modes[i], Data.GetText("Mode/" + modes[i]), "Reg"))
			{
				mode = modes[i];
				if (mode == TypeGame.Quest && comboQuest != null)
					SelectQuest(comboQuest.CurrentText);
			}
		}
		GUILabel.GUIDraw(new Rect(x, y, Screen.width / 3f, height), Data.GetText("Menu/Mode") + ": " + Data.GetText("Mode/" + mode), TextAnchor.MiddleLeft, "Bold");

		if (mode == TypeGame.Classic || mode == TypeGame.Izmena)
		{
			GUILabel.GUIDraw(new Rect(x + Screen.height / 20f, y + step, width * 2, Screen.height / 25f), Data.GetText("Menu/AI"), TextAnchor.MiddleLeft);
			checkedAI.GUIDraw();
			GUILabel.GUIDraw(new Rect(x, y + step * 2, width, height), Data.GetText("Menu/Level"), TextAnchor.MiddleLeft);
			comboLevel.GUIDraw();
		}
		if (mode != TypeGame.Quest && mode != TypeGame.Education)
		{
			GUILabel.GUIDraw(new Rect(x, y + step * 3, width, height), Data.GetText("Menu/Time"), TextAnchor.MiddleLeft);
			comboTime.GUIDraw();
		}
		if (mode == TypeGame.Quest && comboQuest != null)
		{
			GUIRichLabel.GUIDraw(new Rect(x, y + step * 2, Screen.width / 3f, Screen.height / 4f), questDescription, (int)(Screen.height / 40f));
			if (comboQuest.GUIDraw())
				SelectQuest(comboQuest.CurrentText);
		}
		if (mode == TypeGame.Education && comboEducation != null)
			comboEducation.GUIDraw();

		if (GUIButton.GUIDraw(new Rect(x, Screen.height / 1.25f, width, Screen.height / 14f), "Play", Data.GetText("Menu/Play"), "Bold"))
		{
			Play();
		}
		if (GUIButton.GUIDraw(new Rect(x + width * 1.2f, Screen.height / 1.25f, width, Screen.height / 14f), "Settings", Data.GetText("Menu/Settings"), "Reg"))
		{
			state = StateMenu.Settings;
		}
	}

	/// <summary>
	/// Настройки, которые читает игра
	/// </summary>
	private void SettingsGUI()
	{
		float x = Screen.width / 4f, y = Screen.height / 5f, step = Screen.height / 11f, width = Screen.width / 4f, height = Screen.height / 25f;
		string[] names = { "Shadow", "Helpes", "Sound", "Brightness", "SoundEffect", "SetFigure" };
		for (int i = 0; i < names.Length; i++)
			GUILabel.GUIDraw(new Rect(x, y + step * i, width, height), Data.GetText("Settings/" + names[i]), TextAnchor.MiddleLeft);
		GUILabel.GUIDraw(new Rect(x * 3 + 10, y + step * 3, width / 4, height), "" + (int)trackBrightness.Value, TextAnchor.MiddleLeft);
		GUILabel.GUIDraw(new Rect(x * 3 + 10, y + step * 4, width / 4, height), "" + (int)trackSoundEffect.Value, TextAnchor.MiddleLeft);

		checkedShadow.GUIDraw();
		checkedHelpes.GUIDraw();
		checkedSound.GUIDraw();
		trackBrightness.GUIDraw();
		trackSoundEffect.GUIDraw();
		comboSetFigure.GUIDraw();

		SetFlag("Shadow", checkedShadow.Flag);
		SetFlag("Helpes", checkedHelpes.Flag);
		SetFlag("Sound", checkedSound.Flag);
		PlayerPrefs.SetInt("Brightness", (int)trackBrightness.Value);
		PlayerPrefs.SetInt("SoundEffectValue", (int)trackSoundEffect.Value);
		PlayerPrefs.SetString("SetFigure", sets[comboSetFigure.CurrentText]);

		if (GUIButton.GUIDraw(new Rect(x, Screen.height / 1.25f, width, Screen.height / 14f), "Back", Data.GetText("Menu/Back"), "Reg"))
		{
			state = StateMenu.Main;
		}
	}

	/// <summary>
	/// Игра читает эти настройки по наличию ключа
	/// </summary>
	private static void SetFlag(string key, bool flag)
	{
		if (flag)
			PlayerPrefs.SetInt(key, 1);
		else
			PlayerPrefs.DeleteKey(key);
	}

	/// <summary>
	/// Выбрать квест: его первая задача и описание
	/// </summary>
	private void SelectQuest(int index)
	{
		PlayerPrefs.SetString("FileQuestName", questFiles[index]);
		PlayerPrefs.SetInt("NextQuest", 0);
		questDescription = Data.ReadQuest();
	}

	/// <summary>
	/// Запуск выбранного режима
	/// </summary>
	private void Play()
	{
		Data.networking = false;
		Data.typeGame = mode;
		Data.typeTime = TypeTime.StepIsLimited;
		Data.timeValuePlayerWhite = times[comboTime.CurrentText];
		Data.timeValuePlayerBlack = Data.timeValuePlayerWhite;
		Data.AIEnabled = checkedAI.Flag && (mode == TypeGame.Classic || mode == TypeGame.Izmena);
		Data.lvlAI = comboLevel.CurrentText;
		if (mode == TypeGame.Quest)
		{
			if (comboQuest == null)
				return;
			SelectQuest(comboQuest.CurrentText);
		}
		if (mode == TypeGame.Education)
		{
			if (comboEducation == null)
				return;
			Data.fileEducationName = educationFiles[comboEducation.CurrentText];
		}
		StartGame();
	}

	/// <summary>
	/// Загрузить сцену игры; сетевая игра всегда идет на доске 8x8
	/// </summary>
	public void StartGame()
	{
		Application.LoadLevel(Data.typeGame == TypeGame.Triple && !Data.networking ? "TripleGame" : "Game");
	}
}
