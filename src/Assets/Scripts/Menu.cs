/*
 * Draws the menu with immediate-mode GUI. Start builds every control once, sizing it from the
 * screen, and writes missing defaults to PlayerPrefs. OnGUI then draws the screen chosen by state,
 * and its buttons either change state or call PhotonServer. The screens read the server's rooms,
 * room, player and country fields on every call. Start registers this menu with the server, and
 * public fields such as the login error flags and searchGameStarted are only read or reset here.
 * Play copies the chosen mode and options into Data's static fields, and StartGame loads the
 * scene, so the game receives its settings through Data and PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PhotonCommon;

/// <summary>
/// Главное меню: вход на сервер, выбор режима и его параметров, настройки, комнаты сетевой игры, запуск игры
/// </summary>
public class Menu : MonoBehaviour
{
	/// <summary>
	/// Selects the screen that OnGUI draws. Start restores it from the "MenuState" preference.
	/// </summary>
	public StateMenu state;

	/// <summary>
	/// Starts checked when a non-empty "SaveEmail" preference exists.
	/// </summary>
	public GUIChecked checkedSaveEmail;
	public bool loginEnterLoginError;
	public bool loginEnterPasswordError;
	public bool searchGameStarted;

	/// <summary>
	/// This order gives the order of the mode buttons in MainGUI.
	/// </summary>
	private static readonly TypeGame[] modes = { TypeGame.Classic, TypeGame.Poddavki, TypeGame.Izmena, TypeGame.Chapaev, TypeGame.Triple, TypeGame.Quest, TypeGame.Education };
	/// <summary>
	/// Indexed by the selected item of comboTime and comboRoomTime. Item 0, shown as "Menu/NoTime",
	/// maps to 0.
	/// </summary>
	private static readonly int[] times = { 0, 30, 60, 120 };
	/// <summary>
	/// Indexed by comboSetFigure. The chosen entry is stored as "SetFigure", and its name also
	/// forms the text key "Settings/" + name.
	/// </summary>
	private static readonly string[] sets = { "Classic", "Knight" };

	/// <summary>
	/// Changed by the mode buttons and read by Play.
	/// </summary>
	private TypeGame mode = TypeGame.Classic;

	private GUIChecked checkedAI;
	private GUIComboBox comboLevel;
	private GUIComboBox comboTime;
	private GUIComboBox comboQuest;
	private GUIComboBox comboEducation;
	/// <summary>
	/// Full paths, sorted, in the same order as the items of comboQuest and comboEducation, so a
	/// combo index picks the file.
	/// </summary>
	private string[] questFiles;
	private string[] educationFiles;
	/// <summary>
	/// Filled by SelectQuest and empty until a quest is chosen.
	/// </summary>
	private string questDescription = string.Empty;

	private GUIChecked checkedShadow;
	private GUIChecked checkedHelpes;
	private GUIChecked checkedSound;
	private GUITrackBar trackBrightness;
	private GUITrackBar trackSoundEffect;
	private GUIComboBox comboSetFigure;

	// Вход и регистрация
	private GUITextBox textEmail;
	private GUITextBox textPassword;
	/// <summary>
	/// Ten boxes whose indexes follow the names array in RegistrationGUI and the argument order of
	/// Registration.
	/// </summary>
	private GUITextBox[] textRegistration;
	private GUIChecked checkedGender;
	/// <summary>
	/// Created in RegistrationGUI once the server's country list is non-empty. While it is null,
	/// country 0 is sent.
	/// </summary>
	private GUIComboBox comboCountry;

	// Комнаты
	private static readonly TypeGame[] networkModes = { TypeGame.Classic, TypeGame.Poddavki, TypeGame.Izmena };
	private GUITable tableRooms;
	private GUITable tablePlayers;
	/// <summary>
	/// Index into PhotonServer.Instance.rooms, with -1 meaning none. Join checks it against the
	/// current count, because the list can change on refresh.
	/// </summary>
	private int selectRoom = -1;
	private GUITextBox textJoinPassword;
	private GUITextBox textRoomName;
	private GUITextBox textRoomPassword;
	/// <summary>
	/// Indexes networkModes.
	/// </summary>
	private GUIComboBox comboRoomMode;
	/// <summary>
	/// Its index is cast to TypeTime, so the item order must match that enum's order, StepIsLimited
	/// then PerTime.
	/// </summary>
	private GUIComboBox comboTimeType;
	private GUIComboBox comboRoomTime;

	void Start()
	{
		// Registers this menu with the server object before any request is sent.
		PhotonServer.Instance.menu = this;
		// Язык по умолчанию - русский
		if (!PlayerPrefs.HasKey("Languge"))
			PlayerPrefs.SetString("Languge", "Russian");
		// Настройки по умолчанию, которые показывает экран настроек
		if (!PlayerPrefs.HasKey("SetFigure"))
			PlayerPrefs.SetString("SetFigure", "Classic");
		// Same default as the GetInt that reads it for trackSoundEffect below.
		if (!PlayerPrefs.HasKey("SoundEffectValue"))
			PlayerPrefs.SetInt("SoundEffectValue", 100);
		// Texts must be loaded before the controls below, because their headers and items come
		// from Data.GetText.
		Data.ReadLanguageFile();
		Data.ReadAssetsBundle();
		// Первый запуск начинается со входа, из игры возвращаемся в главное меню
		state = (StateMenu)PlayerPrefs.GetInt("MenuState", (int)StateMenu.Login);

		// The layout grid for all screens: x is the centre, y is one fifth down, and step is a row
		// of height/11. At a height of 1080, y is 216 and step is about 98.
		float x = Screen.width / 2f, y = Screen.height / 5f, step = Screen.height / 11f;
		// Only x, width and height are used. Each combo sets its own y.
		Rect comboRect = new Rect(x + Screen.width / 6f, 0, Screen.width / 6f, Screen.height / 20f);
		// Checked exactly when a non-empty email was saved.
		checkedSaveEmail = new GUIChecked(new Rect(x - Screen.width / 8f, y + step * 2, Screen.height / 25f, Screen.height / 25f), "Default/CheckBox", PlayerPrefs.GetString("SaveEmail") != string.Empty);
		textEmail = new GUITextBox(new Rect(x - Screen.width / 8f, y, Screen.width / 4f, Screen.height / 20f), PlayerPrefs.GetString("SaveEmail"));
		textPassword = new GUITextBox(new Rect(x - Screen.width / 8f, y + step, Screen.width / 4f, Screen.height / 20f), string.Empty, true);
		textRegistration = new GUITextBox[10];
		for (int i = 0; i < textRegistration.Length; i++)
			textRegistration[i] = new GUITextBox(new Rect(Screen.width / 3f + (i / 5) * Screen.width / 3f, y + (i % 5) * step, Screen.width / 5f, Screen.height / 20f), string.Empty, i == 1);
		checkedGender = new GUIChecked(new Rect(Screen.width / 3f, y + step * 5, Screen.height / 25f, Screen.height / 25f), "Default/CheckBox", true);
		// The five widths match the five headers. tablePlayers below follows the same pattern.
		tableRooms = new GUITable(new Rect(Screen.width / 20f, y, Screen.width / 1.8f, Screen.height / 2.2f), new string[] { "№", Data.GetText("Online/Name"), Data.GetText("Online/Leader"), Data.GetText("Menu/Mode"), Data.GetText("Online/Players") }, new float[] { Screen.width / 20f, Screen.width / 7f, Screen.width / 8f, Screen.width / 8f, Screen.width / 12f });
		tablePlayers = new GUITable(new Rect(Screen.width / 20f, y, Screen.width / 1.8f, Screen.height / 2.2f), new string[] { "№", Data.GetText("Room/Player"), Data.GetText("Room/Ready"), Data.GetText("Room/Color"), Data.GetText("Room/Leader") }, new float[] { Screen.width / 20f, Screen.width / 6f, Screen.width / 10f, Screen.width / 10f, Screen.width / 12f });
		float xRoom = Screen.width / 1.55f;
		textJoinPassword = new GUITextBox(new Rect(xRoom, y, Screen.width / 5f, Screen.height / 20f), string.Empty, true);
		textRoomName = new GUITextBox(new Rect(xRoom, y + step * 2, Screen.width / 5f, Screen.height / 20f), string.Empty);
		textRoomPassword = new GUITextBox(new Rect(xRoom, y + step * 3, Screen.width / 5f, Screen.height / 20f), string.Empty, true);
		// Item i is the text of networkModes[i].
		comboRoomMode = new GUIComboBox(new Rect(xRoom, y + step * 4, Screen.width / 5f, Screen.height / 20f), Array.ConvertAll(networkModes, n => Data.GetText("Mode/" + n)));
		// Items match the times array index for index.
		comboRoomTime = new GUIComboBox(new Rect(xRoom, y + step * 5, Screen.width / 8.5f, Screen.height / 20f), new string[] { Data.GetText("Menu/NoTime"), "30", "60", "120" });
		comboTimeType = new GUIComboBox(new Rect(xRoom + Screen.width / 8.5f, y + step * 5, Screen.width / 8.5f, Screen.height / 20f), new string[] { Data.GetText("Online/StepIsLimited"), Data.GetText("Online/PerTime") });
		// Starts from Data.AIEnabled, so the last choice is kept when the menu is loaded again.
		checkedAI = new GUIChecked(new Rect(x, y + step, Screen.height / 25f, Screen.height / 25f), "Default/CheckBox", Data.AIEnabled);
		comboLevel = new GUIComboBox(new Rect(comboRect.x, y + step * 2, comboRect.width, comboRect.height), new string[] { "1", "2", "3" });
		// Only three levels are listed, so a stored value outside 0 to 2 is clamped. For example,
		// 5 becomes 2.
		comboLevel.CurrentText = Mathf.Clamp(Data.lvlAI, 0, 2);
		comboTime = new GUIComboBox(new Rect(comboRect.x, y + step * 3, comboRect.width, comboRect.height), new string[] { Data.GetText("Menu/NoTime"), "30", "60", "120" });

		// A combo exists only if the folder has files, so comboQuest and comboEducation can stay
		// null. Only quest names pass through Data.ConvertString.
		questFiles = GetFiles("Quest");
		if (questFiles.Length > 0)
			comboQuest = new GUIComboBox(new Rect(x, y + step, Screen.width / 3f, comboRect.height), Array.ConvertAll(questFiles, n => Data.ConvertString(Path.GetFileNameWithoutExtension(n))));
		educationFiles = GetFiles("Education");
		if (educationFiles.Length > 0)
			comboEducation = new GUIComboBox(new Rect(x, y + step, Screen.width / 3f, comboRect.height), Array.ConvertAll(educationFiles, n => Path.GetFileNameWithoutExtension(n)));

		// Настройки
		float xSettings = Screen.width / 2f;
		// The three checkboxes read key presence, matching how SetFlag writes them.
		checkedShadow = new GUIChecked(new Rect(xSettings, y, Screen.height / 25f, Screen.height / 25f), "Default/CheckBox", PlayerPrefs.HasKey("Shadow"));
		checkedHelpes = new GUIChecked(new Rect(xSettings, y + step, Screen.height / 25f, Screen.height / 25f), "Default/CheckBox", PlayerPrefs.HasKey("Helpes"));
		checkedSound = new GUIChecked(new Rect(xSettings, y + step * 2, Screen.height / 25f, Screen.height / 25f), "Default/CheckBox", PlayerPrefs.HasKey("Sound"));
		// Brightness defaults to 50 without writing the key.
		trackBrightness = new GUITrackBar(new Rect(xSettings, y + step * 3, Screen.width / 4f, Screen.height / 25f), "Default/TrackBar", PlayerPrefs.GetInt("Brightness", 50), 0, 100);
		trackSoundEffect = new GUITrackBar(new Rect(xSettings, y + step * 4, Screen.width / 4f, Screen.height / 25f), "Default/TrackBar", PlayerPrefs.GetInt("SoundEffectValue", 100), 0, 100);
		comboSetFigure = new GUIComboBox(new Rect(xSettings, y + step * 5, Screen.width / 4f, comboRect.height), Array.ConvertAll(sets, n => Data.GetText("Settings/" + n)));
		// Any stored value other than "Knight" selects item 0.
		comboSetFigure.CurrentText = PlayerPrefs.GetString("SetFigure") == "Knight" ? 1 : 0;
	}

	/// <summary>
	/// Файлы папки данных игры
	/// </summary>
	private static string[] GetFiles(string folder)
	{
		// Looks in a subfolder of the persistent data path. A missing folder gives an empty list.
		string path = Application.persistentDataPath + "/" + folder;
		if (!Directory.Exists(path))
			return new string[0];
		string[] files = Directory.GetFiles(path);
		// The ordinal sort gives a fixed, culture-independent order, which the combo indexes rely
		// on.
		Array.Sort(files, StringComparer.Ordinal);
		return files;
	}

	void OnGUI()
	{
		GUILabel.GUIDraw(new Rect(0, Screen.height / 25f, Screen.width, Screen.height / 10f), "EpicChess", TextAnchor.MiddleCenter, "Bold");
		// Unity calls OnGUI for every GUI event, so the screen is drawn and its buttons checked
		// several times per frame.
		switch (state)
		{
			case StateMenu.Main:
				MainGUI();
				break;
			case StateMenu.Settings:
				SettingsGUI();
				break;
			case StateMenu.Login:
				LoginGUI();
				break;
			case StateMenu.Registration:
				RegistrationGUI();
				break;
			case StateMenu.Online:
				OnlineGUI();
				break;
			case StateMenu.SettingRoom:
				RoomGUI();
				break;
		}
		// Сообщение сервера, например о завершенной регистрации
		if (Controls.currentMessageBox != null && Controls.currentMessageBox.GUIDraw() == MessageButtonRezult.Ok)
			Controls.RemoveMessage();
	}

	/// <summary>
	/// Вход на сервер
	/// </summary>
	private void LoginGUI()
	{
		// Labels sit to the left of the boxes built in Start at the same x and rows.
		float x = Screen.width / 2f - Screen.width / 8f, y = Screen.height / 5f, step = Screen.height / 11f, width = Screen.width / 4f, height = Screen.height / 20f;
		GUILabel.GUIDraw(new Rect(x - width / 2, y, width / 2, height), Data.GetText("Login/Email"), TextAnchor.MiddleLeft);
		GUILabel.GUIDraw(new Rect(x - width / 2, y + step, width / 2, height), Data.GetText("Login/Password"), TextAnchor.MiddleLeft);
		GUILabel.GUIDraw(new Rect(x + Screen.height / 20f, y + step * 2, width, Screen.height / 25f), Data.GetText("Login/SaveEmail"), TextAnchor.MiddleLeft);
		// Error labels are shown while their flags are set. Pressing Enter clears both before
		// sending.
		if (loginEnterLoginError)
			GUILabel.GUIDraw(new Rect(x + width + 10, y, width, height), Data.GetText("Login/ErrorLogin"), new Color32(220, 60, 60, 255), TextAnchor.MiddleLeft);
		if (loginEnterPasswordError)
			GUILabel.GUIDraw(new Rect(x + width + 10, y + step, width, height), Data.GetText("Login/ErrorPassword"), new Color32(220, 60, 60, 255), TextAnchor.MiddleLeft);
		textEmail.GUIDraw();
		textPassword.GUIDraw();
		checkedSaveEmail.GUIDraw();

		if (GUIButton.GUIDraw(new Rect(x, y + step * 3, width, Screen.height / 14f), "Login", Data.GetText("Login/Enter"), "Bold"))
		{
			loginEnterLoginError = false;
			loginEnterPasswordError = false;
			// Sends the email and password as typed.
			PhotonServer.Instance.SendOperationLogin(textEmail.Text, textPassword.Text);
		}
		if (GUIButton.GUIDraw(new Rect(x, y + step * 4, width, Screen.height / 14f), "Registration", Data.GetText("Login/Registration"), "Reg"))
		{
			state = StateMenu.Registration;
			// Asks for the country list that RegistrationGUI waits for.
			PhotonServer.Instance.GetAllCountry();
		}
		if (GUIButton.GUIDraw(new Rect(x, y + step * 5, width, Screen.height / 14f), "Offline", Data.GetText("Login/Offline"), "Reg"))
		{
			// The Online button in MainGUI sets this back to false when no user is logged in.
			Data.offline = true;
			state = StateMenu.Main;
		}
	}

	/// <summary>
	/// Регистрация: поля PhotonServer.Registration
	/// </summary>
	private void RegistrationGUI()
	{
		float y = Screen.height / 5f, step = Screen.height / 11f, width = Screen.width / 8f, height = Screen.height / 20f;
		// Indexes 0 to 9 match textRegistration and the order of the values passed to
		// Registration.
		string[] names = { "Login", "Password", "Email", "Surname", "Name", "Day", "Month", "Year", "Phone", "Address" };
		for (int i = 0; i < textRegistration.Length; i++)
		{
			GUILabel.GUIDraw(new Rect(textRegistration[i].Rectangle.x - width, textRegistration[i].Rectangle.y, width, height), Data.GetText("Registration/" + names[i]), TextAnchor.MiddleLeft);
			textRegistration[i].GUIDraw();
		}
		GUILabel.GUIDraw(new Rect(Screen.width / 3f - width, y + step * 5, width, height), Data.GetText("Registration/Gender"), TextAnchor.MiddleLeft);
		checkedGender.GUIDraw();
		// Страны приходят от сервера после GetAllCountry
		GUILabel.GUIDraw(new Rect(Screen.width / 1.5f - width, y + step * 5, width, height), Data.GetText("Registration/Country"), TextAnchor.MiddleLeft);
		// Built once, with the dictionary's keys as items. The selected text maps back to the
		// value sent on Send.
		if (comboCountry == null && PhotonServer.Instance.country != null && PhotonServer.Instance.country.Count > 0)
			comboCountry = new GUIComboBox(new Rect(Screen.width / 1.5f, y + step * 5, Screen.width / 5f, height), PhotonServer.Instance.country.Keys.ToArray());
		if (comboCountry != null)
			comboCountry.GUIDraw();

		if (GUIButton.GUIDraw(new Rect(Screen.width / 3f, Screen.height / 1.25f, Screen.width / 6f, Screen.height / 14f), "Send", Data.GetText("Registration/Send"), "Bold"))
		{
			string[] t = Array.ConvertAll(textRegistration, n => n.Text);
			int day, month, year;
			// A field that does not parse leaves 0, so an empty day is sent as 0.
			int.TryParse(t[5], out day);
			int.TryParse(t[6], out month);
			int.TryParse(t[7], out year);
			// The gender checkbox starts checked. An empty string is passed between the phone and
			// the country.
			PhotonServer.Instance.Registration(t[0], t[1], t[2], t[3], t[4], day, month, year, checkedGender.Flag, t[8], string.Empty, comboCountry == null ? 0 : PhotonServer.Instance.country[comboCountry.Text], t[9]);
		}
		if (GUIButton.GUIDraw(new Rect(Screen.width / 3f + Screen.width / 5f, Screen.height / 1.25f, Screen.width / 6f, Screen.height / 14f), "Back", Data.GetText("Menu/Back"), "Reg"))
		{
			state = StateMenu.Login;
		}
	}

	/// <summary>
	/// Список комнат сервера, вход в комнату и ее создание
	/// </summary>
	private void OnlineGUI()
	{
		float x = Screen.width / 1.55f, y = Screen.height / 5f, step = Screen.height / 11f, width = Screen.width / 5f, height = Screen.height / 20f;
		List<Room> rooms = PhotonServer.Instance.rooms;
		// Rows are rebuilt from the room list on every call. A negative result keeps the previous
		// selection.
		int select = tableRooms.GUIDraw(rooms.Select(n => new string[] { n.Id.ToString(), n.Name, n.LoginLeader, Data.GetText("Mode/" + n.Type), n.CountPlayers.ToString() }).ToList(), selectRoom);
		if (select >= 0)
			selectRoom = select;

		GUILabel.GUIDraw(new Rect(x, y - height, width, height), Data.GetText("Online/RoomPassword"), TextAnchor.MiddleLeft);
		textJoinPassword.GUIDraw();
		// The button is always drawn, and joining happens only with a selection valid for the
		// current list.
		if (GUIButton.GUIDraw(new Rect(x, y + step, width, height), "Join", Data.GetText("Online/Join"), "Reg") && selectRoom >= 0 && selectRoom < rooms.Count)
		{
			PhotonServer.Instance.JoinRoom(rooms[selectRoom].Id, textJoinPassword.Text, 0);
		}

		GUILabel.GUIDraw(new Rect(x - width / 2, y + step * 2, width / 2, height), Data.GetText("Online/Name"), TextAnchor.MiddleLeft);
		GUILabel.GUIDraw(new Rect(x - width / 2, y + step * 3, width / 2, height), Data.GetText("Login/Password"), TextAnchor.MiddleLeft);
		GUILabel.GUIDraw(new Rect(x - width / 2, y + step * 4, width / 2, height), Data.GetText("Menu/Mode"), TextAnchor.MiddleLeft);
		GUILabel.GUIDraw(new Rect(x - width / 2, y + step * 5, width / 2, height), Data.GetText("Menu/Time"), TextAnchor.MiddleLeft);
		textRoomName.GUIDraw();
		textRoomPassword.GUIDraw();
		if (GUIButton.GUIDraw(new Rect(x, y + step * 6, width, height), "Create", Data.GetText("Online/Create"), "Reg"))
		{
			// The figure set comes from the saved setting and is sent as "Knight" or "Classic".
			PhotonServer.Instance.CreateRoom(textRoomName.Text, textRoomPassword.Text, networkModes[comboRoomMode.CurrentText], PlayerPrefs.GetString("SetFigure") == "Knight" ? "Knight" : "Classic", (TypeTime)comboTimeType.CurrentText, times[comboRoomTime.CurrentText]);
		}
		// Выпадающие списки рисуем последними: их строки поверх остального
		comboRoomTime.GUIDraw();
		// Drawn after the other controls so that an open list covers them.
		comboTimeType.GUIDraw();
		comboRoomMode.GUIDraw();

		// Only read here.
		if (searchGameStarted)
			GUILabel.GUIDraw(new Rect(Screen.width / 20f, y - height, Screen.width / 2f, height), Data.GetText("Online/Search"), TextAnchor.MiddleLeft);

		float yButtons = Screen.height / 1.25f, widthButton = Screen.width / 6f;
		if (GUIButton.GUIDraw(new Rect(Screen.width / 20f, yButtons, widthButton, Screen.height / 14f), "Refresh", Data.GetText("Online/Refresh"), "Reg"))
			PhotonServer.Instance.GetAllRoom();
		if (GUIButton.GUIDraw(new Rect(Screen.width / 20f + widthButton * 1.1f, yButtons, widthButton, Screen.height / 14f), "Evaluation", Data.GetText("Online/Evaluation"), "Reg"))
			PhotonServer.Instance.GetUrlEvaluation();
		if (GUIButton.GUIDraw(new Rect(Screen.width / 20f + widthButton * 2.2f, yButtons, widthButton, Screen.height / 14f), "Back", Data.GetText("Menu/Back"), "Reg"))
			state = StateMenu.Main;
		if (GUIButton.GUIDraw(new Rect(Screen.width / 20f + widthButton * 3.3f, yButtons, widthButton, Screen.height / 14f), "ExitUser", Data.GetText("Online/Exit"), "Reg"))
		{
			PhotonServer.Instance.ExitUser();
			state = StateMenu.Login;
		}
	}

	/// <summary>
	/// Комната: игроки, своя готовность, цвет и роль зрителя, старт у лидера
	/// </summary>
	private void RoomGUI()
	{
		Room room = PhotonServer.Instance.room;
		Player player = PhotonServer.Instance.player;
		float x = Screen.width / 1.55f, y = Screen.height / 5f, step = Screen.height / 11f, width = Screen.width / 5f, height = Screen.height / 14f;
		if (GUIButton.GUIDraw(new Rect(x, y + step * 5, width, height), "Leave", Data.GetText("Room/Leave"), "Reg"))
		{
			// Drawn before the null check on room, so the player can leave even before room data
			// has arrived. exitGame is set before LeaveRoom is called.
			PhotonServer.Instance.exitGame = ExitGame.Exit;
			PhotonServer.Instance.LeaveRoom();
			Data.networking = false;
			state = StateMenu.Online;
			PhotonServer.Instance.GetAllRoom();
		}
		// Without room data only the Leave button is shown.
		if (room == null)
			return;
		GUILabel.GUIDraw(new Rect(Screen.width / 20f, y - Screen.height / 20f, Screen.width / 2f, Screen.height / 20f), room.Name, TextAnchor.MiddleLeft, "Bold");
		// Numbers are shown from 1. The highlighted row is the local player's, and IndexOf gives
		// -1 when the player is not in the list.
		tablePlayers.GUIDraw(room.Players.Select(n => new string[] { (n.NumbLocation + 1).ToString(), n.Login, Data.GetText(n.Ready ? "Yes" : "No"), Data.GetText("Color/" + n.Color), n.Leader ? "*" : string.Empty }).ToList(), room.Players.IndexOf(player));
		if (player != null)
		{
			if (GUIButton.GUIDraw(new Rect(x, y, width, height), "Ready", Data.GetText("Room/Ready") + ": " + Data.GetText(player.Ready ? "Yes" : "No"), "Reg"))
			{
				// Each button changes the local player object first and then sends it with
				// UpdatePlayer, so the button text flips at once.
				player.Ready = !player.Ready;
				PhotonServer.Instance.UpdatePlayer();
			}
			if (GUIButton.GUIDraw(new Rect(x, y + step, width, height), "Color", Data.GetText("Room/Color") + ": " + Data.GetText("Color/" + player.Color), "Reg"))
			{
				// Toggles only between White and Black. Any other colour becomes White.
				player.Color = player.Color == ColorPlayer.White ? ColorPlayer.Black : ColorPlayer.White;
				PhotonServer.Instance.UpdatePlayer();
			}
			if (GUIButton.GUIDraw(new Rect(x, y + step * 2, width, height), "Viewer", Data.GetText("Room/Viewer") + ": " + Data.GetText(player.Viewer ? "Yes" : "No"), "Reg"))
			{
				player.Viewer = !player.Viewer;
				PhotonServer.Instance.UpdatePlayer();
			}
			// Because of the short-circuit, the Start button is not drawn at all for a player who
			// is not the leader.
			if (player.Leader && GUIButton.GUIDraw(new Rect(x, y + step * 3, width, height), "Start", Data.GetText("Room/Start"), "Bold"))
			{
				PhotonServer.Instance.StartGame();
			}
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
				// Choosing Quest re-applies the current quest so that its description is loaded.
				if (mode == TypeGame.Quest && comboQuest != null)
					SelectQuest(comboQuest.CurrentText);
			}
		}
		GUILabel.GUIDraw(new Rect(x, y, Screen.width / 3f, height), Data.GetText("Menu/Mode") + ": " + Data.GetText("Mode/" + mode), TextAnchor.MiddleLeft, "Bold");

		// The AI options are shown only for the modes in which Play keeps AIEnabled.
		if (mode == TypeGame.Classic || mode == TypeGame.Izmena)
		{
			GUILabel.GUIDraw(new Rect(x + Screen.height / 20f, y + step, width * 2, Screen.height / 25f), Data.GetText("Menu/AI"), TextAnchor.MiddleLeft);
			checkedAI.GUIDraw();
			GUILabel.GUIDraw(new Rect(x, y + step * 2, width, height), Data.GetText("Menu/Level"), TextAnchor.MiddleLeft);
			comboLevel.GUIDraw();
		}
		// Quest and Education have no time limit option.
		if (mode != TypeGame.Quest && mode != TypeGame.Education)
		{
			GUILabel.GUIDraw(new Rect(x, y + step * 3, width, height), Data.GetText("Menu/Time"), TextAnchor.MiddleLeft);
			comboTime.GUIDraw();
		}
		if (mode == TypeGame.Quest && comboQuest != null)
		{
			GUIRichLabel.GUIDraw(new Rect(x, y + step * 2, Screen.width / 3f, Screen.height / 4f), questDescription, (int)(Screen.height / 40f));
			// When GUIDraw returns true, the selected quest is applied again.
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
		// Сетевая игра: без входа - на экран входа
		if (GUIButton.GUIDraw(new Rect(Screen.width / 10f, Screen.height / 1.12f, Screen.width / 4f, Screen.height / 14f), "Online", Data.GetText("Menu/Online"), "Reg"))
		{
			// Without a logged-in user this leads to the login screen with offline turned off.
			if (PhotonServer.Instance.user == null)
			{
				Data.offline = false;
				state = StateMenu.Login;
			}
			else
			{
				state = StateMenu.Online;
				PhotonServer.Instance.GetAllRoom();
			}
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
		// The current track bar values are drawn to the right of the bars.
		GUILabel.GUIDraw(new Rect(x * 3 + 10, y + step * 3, width / 4, height), "" + (int)trackBrightness.Value, TextAnchor.MiddleLeft);
		GUILabel.GUIDraw(new Rect(x * 3 + 10, y + step * 4, width / 4, height), "" + (int)trackSoundEffect.Value, TextAnchor.MiddleLeft);

		checkedShadow.GUIDraw();
		checkedHelpes.GUIDraw();
		checkedSound.GUIDraw();
		trackBrightness.GUIDraw();
		trackSoundEffect.GUIDraw();
		comboSetFigure.GUIDraw();

		// Settings are written on every OnGUI call while this screen is open. There is no save
		// step, and Back only changes state.
		SetFlag("Shadow", checkedShadow.Flag);
		SetFlag("Helpes", checkedHelpes.Flag);
		SetFlag("Sound", checkedSound.Flag);
		PlayerPrefs.SetInt("Brightness", (int)trackBrightness.Value);
		PlayerPrefs.SetInt("SoundEffectValue", (int)trackSoundEffect.Value);
		// The combo index picks the stored name from sets.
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
		// The value is never read back here. Only the presence of the key marks the setting as on.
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
		// Stores the full path and resets "NextQuest" to 0, so the quest starts at its first task.
		// Both keys are written before ReadQuest runs.
		PlayerPrefs.SetString("FileQuestName", questFiles[index]);
		PlayerPrefs.SetInt("NextQuest", 0);
		questDescription = Data.ReadQuest();
	}

	/// <summary>
	/// Запуск выбранного режима
	/// </summary>
	private void Play()
	{
		// Offline play always uses a time limit per move, with the same value for all three
		// colours.
		Data.networking = false;
		Data.typeGame = mode;
		Data.typeTime = TypeTime.StepIsLimited;
		Data.timeValuePlayerWhite = times[comboTime.CurrentText];
		Data.timeValuePlayerBlack = Data.timeValuePlayerWhite;
		Data.timeValuePlayerRed = Data.timeValuePlayerWhite;
		// A checked AI box counts only in Classic and Izmena.
		Data.AIEnabled = checkedAI.Flag && (mode == TypeGame.Classic || mode == TypeGame.Izmena);
		Data.lvlAI = comboLevel.CurrentText;
		if (mode == TypeGame.Quest)
		{
			// With no quest or education files Play returns without loading a scene, but the Data
			// fields above are already set.
			if (comboQuest == null)
				return;
			SelectQuest(comboQuest.CurrentText);
		}
		if (mode == TypeGame.Education)
		{
			if (comboEducation == null)
				return;
			// Data receives the full path of the chosen education file.
			Data.fileEducationName = educationFiles[comboEducation.CurrentText];
		}
		StartGame();
	}

	/// <summary>
	/// Загрузить сцену игры; сетевая игра всегда идет на доске 8x8
	/// </summary>
	public void StartGame()
	{
		// For example, offline Triple loads "TripleGame", and networked Triple loads "Game". Play
		// clears networking first, so Triple started from Play always gets "TripleGame".
		Application.LoadLevel(Data.typeGame == TypeGame.Triple && !Data.networking ? "TripleGame" : "Game");
	}
}
