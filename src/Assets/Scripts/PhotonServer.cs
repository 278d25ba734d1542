/*
 * Keeps one persistent connection to a Photon server over UDP and translates between it and the
 * game. Outgoing calls build byte-keyed parameter dictionaries and send them reliably with
 * OpCustom. Replies and pushed events come back through the IPhotonPeerListener callbacks, which
 * arrive only while Update calls Service. Handlers then update the shared user, room, player,
 * rooms and country fields, the static Data state and the assigned menu. A game starts in two
 * steps: an event or room status sets created and stores the parameters, and Update builds the
 * networked game only after the Game level has loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ExitGames.Client.Photon;
using PhotonCommon;

class PhotonServer : MonoBehaviour, IPhotonPeerListener
{
	private const string connectString = "203.0.113.10:5055";
	private const string appName = "EpicChess";
	private PhotonPeer peer;

	public Menu menu;

	/// <summary>
	/// Set by a GameCreated event or by a room reaching Start status. Update clears it once the
	/// game has been built from createParameters.
	/// </summary>
	private bool created = false;
	/// <summary>
	/// Becomes true when Update has built the networked game. EventLeaveRoom uses it to tell
	/// in-game exits from lobby exits.
	/// </summary>
	public bool started = false;
	private Dictionary<byte, object> createParameters;

	public StatusCode Status
	{
		get;
		set;
	}

	public Player player;
	public Room room;
	public int selectRoomSearchID = -1;
	public List<Room> rooms;
	/// <summary>
	/// Exit type sent by LeaveRoom and ExitUser. OnApplicationQuit sets it to AddBot before
	/// leaving.
	/// </summary>
	public ExitGame exitGame;

	public Chat chat;

	public User user;

	/// <summary>
	/// Maps country name to id and is replaced whole by ReturnAllCountry.
	/// </summary>
	public Dictionary<string, int> country;

	private static PhotonServer instance;

	public static PhotonServer Instance
	{
		get { return instance; }
	}

	private PhotonPeer PhotonPeer
	{
		get;
		set;
	}

	/// <summary>
	/// Starting at Disconnect makes Update keep calling Connect until the peer reports a new status
	/// through OnStatusChanged.
	/// </summary>
	public PhotonServer()
	{
		Status = StatusCode.Disconnect;
	}

	/// <summary>
	/// A second copy destroys itself, so Instance keeps pointing at the first one, which survives
	/// scene loads. runInBackground keeps Update, and so Service, running when the window loses
	/// focus.
	/// </summary>
	private void Awake()
	{
		if (Instance != null)
		{
			DestroyObject(this.gameObject);
			return;
		}

		DontDestroyOnLoad(this.gameObject);

		rooms = new List<Room>();

		Application.runInBackground = true;
		instance = this;

		chat = new Chat();
	}

	void Start()
	{
		// Every listener callback below runs from inside Service, so nothing arrives until this
		// peer exists and Update pumps it.
		PhotonPeer = new PhotonPeer(this, ConnectionProtocol.Udp);
		Connect();
	}

	void Update()
	{
		if (PhotonPeer != null)
		{
			PhotonPeer.Service();
			// The level check holds back CreateGameNetwork until the Game scene has finished
			// loading. Clearing created afterwards makes this run once per start.
			if (created && !Application.isLoadingLevel && Application.loadedLevelName == "Game")
			{
				Debug.Log(3);
				Data.CreateGameNetwork(createParameters);
				created = false;
				started = true;
			}
		}
		// While disconnected, a connection is retried every frame unless play is offline.
		if (Status == StatusCode.Disconnect && !Data.offline)
			Connect();
	}

	void OnApplicationQuit()
	{
		// Set before LeaveRoom so that the leave request carries the AddBot exit type.
		exitGame = ExitGame.AddBot;
		LeaveRoom();
		Disconnect();
	}

	void Connect()
	{
		if (PhotonPeer != null)
			PhotonPeer.Connect(connectString, appName);
	}

	public void Disconnect()
	{
		if (PhotonPeer != null)
			PhotonPeer.Disconnect();
	}

	/// <summary>
	/// Once connected with a known user, for example after Update reconnects, this re-sends Entry
	/// with that user's id.
	/// </summary>
	public void OnStatusChanged(StatusCode statusCode)
	{
		Debug.Log(statusCode);
		Status = statusCode;
		if (Status == StatusCode.Connect && user != null)
			PhotonPeer.OpCustom((byte)OperationCode.Entry, new Dictionary<byte, object> { { (byte)ParameterCode.Id, user.Id } }, true);
	}

	public void DebugReturn(DebugLevel level, string message)
	{
		Debug.Log("DebagReturn level:" + level.ToString());
	}

	/// <summary>
	/// Dispatches replies to operations this class sent, by operation code. Unknown codes are only
	/// logged.
	/// </summary>
	public void OnOperationResponse(OperationResponse operationResponse)
	{
		Debug.Log(operationResponse.OperationCode);
		switch (operationResponse.OperationCode)
		{
			case (byte)OperationCode.Login:
				LoginEnter(operationResponse);
				break;
			case (byte)OperationCode.GetRoom:
				GetRoomData(operationResponse.Parameters);
				break;
			case (byte)OperationCode.JoinRoom:
				JoinRoom(operationResponse);
				break;
			case (byte)OperationCode.GetAllRoom:
				GetAllRoom(operationResponse);
				break;
			case (byte)OperationCode.GetUrlEvaluation:
				Application.OpenURL((string)operationResponse.Parameters[(byte)ParameterCode.Url]);
				break;
			case (byte)OperationCode.Registration:
				Registration(operationResponse);
				break;
			default:
				Debug.Log("What is it? " + operationResponse.OperationCode);
				break;
		}
	}

	/// <summary>
	/// Handles messages the server pushes without a request.
	/// </summary>
	public void OnEvent(EventData eventData)
	{
		Debug.Log(eventData.Code);
		switch ((EventCode)eventData.Code)
		{
			case EventCode.IncomingMessage:
				GetMessage(eventData);
				break;
			case EventCode.IncomingFastMessage:
				GetFastMessage(eventData);
				break;
			case EventCode.GameCreated:
				// This is the same start path as a room reaching Start status in GetRoomData.
				created = true;
				Data.networking = true;
				createParameters = eventData.Parameters;
				menu.StartGame();
				break;
			case EventCode.SelectedFigure:
				// Cells are numbered 0 to 63. The first index is cell / 8 and the second is cell %
				// 8, so cell 13 is Data.cells[1, 5].
				Data.selectFigure = Data.cells[(byte)eventData.Parameters[(byte)ParameterCode.Cell] / 8, (byte)eventData.Parameters[(byte)ParameterCode.Cell] % 8].figure;
				break;
			case EventCode.MoveFigure:
				// Move holds the source and target cells in the same encoding. A waiting step is
				// queued only when the source cell holds a figure, and its color is given as
				// White.
				if(Data.cells[((byte[])eventData.Parameters[(byte)ParameterCode.Move])[0] / 8, ((byte[])eventData.Parameters[(byte)ParameterCode.Move])[0] % 8].figure != null)
				{
					Data.waitStep = new HistoryStep(Data.cells[((byte[])eventData.Parameters[(byte)ParameterCode.Move])[0] / 8, ((byte[])eventData.Parameters[(byte)ParameterCode.Move])[0] % 8],
						Data.cells[((byte[])eventData.Parameters[(byte)ParameterCode.Move])[1] / 8, ((byte[])eventData.Parameters[(byte)ParameterCode.Move])[1] % 8],
						ColorPlayer.White);
				}
				break;
			
			case EventCode.UpdateRoom:
				GetRoomData(eventData.Parameters);
				break;
			case EventCode.ExitRoom:
				EventLeaveRoom(eventData.Parameters);
				break;
			case EventCode.ReturnAllCountry:
				ReturnAllCountry(eventData.Parameters);
				break;
			case EventCode.UpdateFindPlayer:
				menu.searchGameStarted = true;
				break;
			case EventCode.ReturnDraw:
				ReturnDraw(eventData.Parameters);
				break;
			case EventCode.ReturnEndGame:
				ResponseEndGame(eventData.Parameters);
				break;
		}
	}

	/// <summary>
	/// The reply is handled by LoginEnter.
	/// </summary>
	public void SendOperationLogin(string email, string password)
	{
		PhotonPeer.OpCustom((byte)OperationCode.Login, new Dictionary<byte, object> { 
			{ (byte)ParameterCode.LoginEmail, email }, 
			{ (byte)ParameterCode.Password, password} }, true);
	}

	/// <summary>
	/// Needs user to be set by a successful login, since user.Login is sent as the creator.
	/// </summary>
	public void CreateRoom(string name, string password, TypeGame type, string typeBoard, TypeTime typeTime, int timeValue)
	{
		PhotonPeer.OpCustom((byte)OperationCode.CreateRoom, new Dictionary<byte, object> { 
			{ (byte)ParameterCode.RoomName, name }, 
			{ (byte)ParameterCode.Password, password},
			{ (byte)ParameterCode.CreatorLogin, user.Login},
			{ (byte)ParameterCode.TypeGame, type},
			{ (byte)ParameterCode.TypeArena, typeBoard},
			{ (byte)ParameterCode.TypeTime, typeTime},
			{ (byte)ParameterCode.TimeValue, timeValue} }, true);
	}

	/// <summary>
	/// The server's reply is handled by the private overload below, which ignores its contents.
	/// </summary>
	public void JoinRoom(int id, string password, byte dialog)
	{
		PhotonPeer.OpCustom((byte)OperationCode.JoinRoom, new Dictionary<byte, object> {
			{ (byte)ParameterCode.RoomId, id},
			{ (byte)ParameterCode.Password, password},
			{ (byte)ParameterCode.Dialog, dialog}}, true);
	}

	/// <summary>
	/// Room and player are cleared before the request goes out, so the next full room update starts
	/// a new Room.
	/// </summary>
	public void LeaveRoom()
	{
	    room = null;
	    player = null;
	    PhotonPeer.OpCustom((byte)OperationCode.LeaveRoom, new Dictionary<byte, object> { { (byte)ParameterCode.TypeExitRoom, exitGame } }, true);
	}

	/// <summary>
	/// Also forgets user, so OnStatusChanged stops sending Entry on reconnect. Here exitGame is
	/// sent as an int.
	/// </summary>
	public void ExitUser()
	{
		room = null;
		player = null;
		user = null;
		PhotonPeer.OpCustom((byte)OperationCode.Exit, new Dictionary<byte, object> { { (byte)ParameterCode.TypeExitRoom, (int)exitGame } }, true);
	}

	/// <summary>
	/// The reply is routed to the GetRoomData overload that takes the parameter dictionary.
	/// </summary>
	public void GetRoomData()
	{
		PhotonPeer.OpCustom((byte)OperationCode.GetRoom, null, true);
	}

	public void GetAllRoom()
	{
		PhotonPeer.OpCustom((byte)OperationCode.GetAllRoom, null, true);
	}

	/// <summary>
	/// Sends the local player's current settings. player is set only by GetRoomData when a login in
	/// the room list matches user.Login, so GetRoomData must have run first.
	/// </summary>
	public void UpdatePlayer()
	{
        Debug.Log("Viewer - " + player.Viewer);
		Dictionary<byte, object> parameters = new Dictionary<byte, object>() { 
			{ (byte)ParameterCode.Ready, player.Ready }, 
			{ (byte)ParameterCode.Viewer, player.Viewer },
			{ (byte)ParameterCode.Color, player.Color },
			{ (byte)ParameterCode.SetFigures, player.SetFigures },
			{ (byte)ParameterCode.Leader, player.Leader },
			{ (byte)ParameterCode.Numb, player.NumbLocation } 
		};
		PhotonPeer.OpCustom((byte)OperationCode.UpdatePlayer, parameters, true);
	}

	public void StartGame()
	{
		PhotonPeer.OpCustom((byte)OperationCode.StartGame, null, true);
	}

	public void GetAllCountry()
	{
		PhotonPeer.OpCustom((byte)OperationCode.GetAllCountry, null, true);
	}

	public void SelectFigure(byte cell)
	{
		PhotonPeer.OpCustom((byte)OperationCode.SelectFigure, new Dictionary<byte, object> { { (byte)ParameterCode.Cell, cell } }, true);
	}

	/// <summary>
	/// move carries the two cell indexes that the MoveFigure event decodes.
	/// </summary>
	public void MoveFigure(byte[] move)
	{
		PhotonPeer.OpCustom((byte)OperationCode.MoveFigure, new Dictionary<byte, object> { { (byte)ParameterCode.Move, move } }, true);
	}

	public void ChangePawn(byte cell, byte newFigure)
	{
		PhotonPeer.OpCustom((byte)OperationCode.ChangePawn, new Dictionary<byte, object> { { (byte)ParameterCode.ChangePawnCell, cell }, { (byte)ParameterCode.ChangePawnNewFigure, newFigure } }, true);
	}

	public void SendChatMessage(string text, string target)
	{
		PhotonPeer.OpCustom((byte)OperationCode.SendChatMessage, new Dictionary<byte, object> { { (byte)ParameterCode.ChatMessage, text }, { (byte)ParameterCode.Target, target } }, true);
	}

	public void SendChatFastMessage(string text)
	{
		PhotonPeer.OpCustom((byte)OperationCode.SendChatFastMessage, new Dictionary<byte, object> { { (byte)ParameterCode.ChatFastMessage, text } }, true);
	}

	public void OfferDraw(byte dialog)
	{
		PhotonPeer.OpCustom((byte)OperationCode.OfferDraw, new Dictionary<byte, object> { { (byte)ParameterCode.Dialog, dialog } }, true);
	}

	public void EndGame(byte rezult, byte causeEndGame)
	{
		PhotonPeer.OpCustom((byte)OperationCode.EndGame, new Dictionary<byte, object> { { (byte)ParameterCode.TypeEndGame, rezult }, { (byte)ParameterCode.CauseEndGame, causeEndGame } }, true);
	}

	public void GetUrlEvaluation()
	{
		PhotonPeer.OpCustom((byte)OperationCode.GetUrlEvaluation, null, true);
	}

	/// <summary>
	/// The reply is handled by the private Registration overload below.
	/// </summary>
	public void Registration(string login, string password, string email, string surname, string name, int day, int month, int year, bool sex, string numberPhone, string logo, int idCountry, string address)
	{
		PhotonPeer.OpCustom((byte)OperationCode.Registration, new Dictionary<byte, object>()
		{
			{ (byte)ParameterCode.Login, login },
			{ (byte)ParameterCode.Password, password},
			{ (byte)ParameterCode.Email, email},
			{ (byte)ParameterCode.Surname, surname},
			{ (byte)ParameterCode.Name, name},
		    { (byte)ParameterCode.Day, day},
			{ (byte)ParameterCode.Month, month},
			{ (byte)ParameterCode.Year, year},
			{ (byte)ParameterCode.Gender, sex},
			{ (byte)ParameterCode.PhoneNumber, numberPhone},
			{ (byte)ParameterCode.Logo, logo},
			{ (byte)ParameterCode.IdCountry, idCountry},
			{ (byte)ParameterCode.Address, address}
		}, true);
	}

	/// <summary>
	/// Login succeeds only when ReturnCode is OK. The user is then built from the returned id,
	/// login, email and logo. The email is remembered in PlayerPrefs or cleared, following the menu
	/// checkbox, and the menu moves to Main.
	/// </summary>
	public void LoginEnter(OperationResponse operationResponse)
	{
		if ((byte)operationResponse.Parameters[(byte)ParameterCode.ReturnCode] == (byte)ErrorCode.OK)
		{
			user = new User(
				(long)operationResponse.Parameters[(byte)ParameterCode.Id],
				operationResponse.Parameters[(byte)ParameterCode.Login].ToString(),
				operationResponse.Parameters[(byte)ParameterCode.Email].ToString(),
				operationResponse.Parameters[(byte)ParameterCode.Logo].ToString());

			if (menu.checkedSaveEmail.Flag)
				PlayerPrefs.SetString("SaveEmail", user.Email);
			else
				PlayerPrefs.SetString("SaveEmail", string.Empty);

			Data.offline = false;
			menu.state = StateMenu.Main;
		}
		else
		{
			// NotExist marks both fields as wrong and ErrorPassword marks only the password. Other
			// codes change nothing.
			switch ((ErrorCode)(byte)operationResponse.Parameters[(byte)ParameterCode.ReturnCode])
			{
				case ErrorCode.NotExist:
					menu.loginEnterLoginError = true;
					menu.loginEnterPasswordError = true;
					break;
				case ErrorCode.ErrorPassword:
					menu.loginEnterPasswordError = true;
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Before the game has started, an exit is handled as a room update, so a OnePlayerLogin entry
	/// removes that player from the room.
	/// </summary>
	private void EventLeaveRoom(Dictionary<byte, object> dictionary)
	{
		if(started)
			switch((ExitGame)(byte)dictionary[(byte)ParameterCode.TypeExitRoom])
			{
				case ExitGame.Surrender:
					break;
				case ExitGame.Exit:
					break;
				case ExitGame.AddBot:
					break;
				case ExitGame.Lose:
					break;
			}
		else
		{
			GetRoomData(dictionary);
		}
	}

	/// <summary>
	/// No reply data is used here. The menu opens room settings and asks for the full room, which
	/// arrives through GetRoomData.
	/// </summary>
	private void JoinRoom(OperationResponse operationResponse)
	{
		menu.state = StateMenu.SettingRoom;
		GetRoomData();
		Data.networking = true;
	}

	/// <summary>
	/// The reply holds parallel arrays indexed per room. The length of the RoomName array sets the
	/// count, so every other array needs at least that many entries. The list is cleared first, so
	/// it mirrors only the latest reply.
	/// </summary>
	private void GetAllRoom(OperationResponse operationResponse)
	{
		rooms.Clear();
		for (int i = 0; i < ((string[])operationResponse.Parameters[(byte)ParameterCode.RoomName]).Length; i++)
			rooms.Add(new Room(((int[])operationResponse.Parameters[(byte)ParameterCode.Id])[i],
				((string[])operationResponse.Parameters[(byte)ParameterCode.RoomName])[i],
				((bool[])operationResponse.Parameters[(byte)ParameterCode.Password])[i],
				((string[])operationResponse.Parameters[(byte)ParameterCode.Leader])[i],
				((TypeGame[])operationResponse.Parameters[(byte)ParameterCode.TypeGame])[i],
				((TypeTime[])operationResponse.Parameters[(byte)ParameterCode.TypeTime])[i],
				((int[])operationResponse.Parameters[(byte)ParameterCode.TimeValue])[i],
				((int[])operationResponse.Parameters[(byte)ParameterCode.CountPlayers])[i],
				((StatusGame[])operationResponse.Parameters[(byte)ParameterCode.StatusGame])[i]));
	}

	/// <summary>
	/// Merges a partial room update. Only keys present in Parameters overwrite fields, so values
	/// from earlier updates are kept. A OnePlayerLogin key instead means one player left, and
	/// nothing else is read.
	/// </summary>
	private void GetRoomData(Dictionary<byte, object> Parameters)
	{
	    if(Parameters.ContainsKey((byte)ParameterCode.OnePlayerLogin))
	    {
	        if(room == null)
	            return;
	        // Find yields null when the login is absent, and removing null leaves the list
	        // unchanged.
	        room.Players.Remove(room.Players.Find(n => n.Login == (string)Parameters[(byte)ParameterCode.OnePlayerLogin]));
	        return;
	    }

		// A room is created on the first update after joining, or after LeaveRoom has cleared it.
		if(room == null)
			room = new Room();
		if(Parameters.ContainsKey((byte)ParameterCode.RoomName))
			room.Name = (string)Parameters[(byte)ParameterCode.RoomName];
		if(Parameters.ContainsKey((byte)ParameterCode.Password))
			room.Password = (bool)Parameters[(byte)ParameterCode.Password];
		if(Parameters.ContainsKey((byte)ParameterCode.TypeTime))
			room.TypeTime = (TypeTime)(int)Parameters[(byte)ParameterCode.TypeTime];
		if(Parameters.ContainsKey((byte)ParameterCode.TimeValue))
			room.TimeValue = (int)Parameters[(byte)ParameterCode.TimeValue];
		if(Parameters.ContainsKey((byte)ParameterCode.TypeGame))
			room.Type = (TypeGame)(int)Parameters[(byte)ParameterCode.TypeGame];
		if(Parameters.ContainsKey((byte)ParameterCode.Leader))
			room.LoginLeader = (string)Parameters[(byte)ParameterCode.Leader];
		if(Parameters.ContainsKey((byte)ParameterCode.StatusGame))
		    room.Status = (StatusGame)(int)Parameters[(byte)ParameterCode.StatusGame];
		if(Parameters.ContainsKey((byte)ParameterCode.TypeArena))
			room.TypeArena = (string)Parameters[(byte)ParameterCode.TypeArena];
		if(Parameters.ContainsKey((byte)ParameterCode.CurrentColor))
			room.CurrentColor = (ColorPlayer)(int)Parameters[(byte)ParameterCode.CurrentColor];
		if(Parameters.ContainsKey((byte)ParameterCode.Board))
			room.Board = (byte[])Parameters[(byte)ParameterCode.Board];
		if(Parameters.ContainsKey((byte)ParameterCode.Login))
		{
			// A string array is a full player list with parallel per-player arrays. A single value
			// is an update for one player, found by Id.
			if((Parameters[(byte)ParameterCode.Login].GetType() == typeof(string[])))
			{
				string[] Login = (string[])Parameters[(byte)ParameterCode.Login];
				// The list is rebuilt only when the count changes. With equal counts, the existing
				// players keep their logins. Example: logins [a, b] against one stored player
				// gives a at 0 and b at 1, each with NumbLocation equal to its index.
				if(Login.Length != room.Players.Count)
				{
					room.Players.Clear();
					for(int i = 0; i < Login.Length; i++)
					{
						room.Players.Add(new Player(Login[i], room.Players.Count));
						// Picks out the local player, which needs user to be set.
						if(Login[i] == user.Login)
							player = room.Players[i];
						room.Players[room.Players.Count - 1].NumbLocation = i;
					}
				}

				for(int i = 0; i < Login.Length; i++)
				{
					if(Parameters.ContainsKey((byte)ParameterCode.Id))
						room.Players[i].Id = ((long[])Parameters[(byte)ParameterCode.Id])[i];
					if(Parameters.ContainsKey((byte)ParameterCode.Ready))
						room.Players[i].Ready = ((bool[])Parameters[(byte)ParameterCode.Ready])[i];
					if(Parameters.ContainsKey((byte)ParameterCode.Score))
						room.Players[i].Score = ((long[])Parameters[(byte)ParameterCode.Score])[i];
					if(Parameters.ContainsKey((byte)ParameterCode.CountWin))
						room.Players[i].Win = ((int[])Parameters[(byte)ParameterCode.CountWin])[i];
					if(Parameters.ContainsKey((byte)ParameterCode.CountLose))
						room.Players[i].Lose = ((int[])Parameters[(byte)ParameterCode.CountLose])[i];
					if(Parameters.ContainsKey((byte)ParameterCode.CountLeave))
						room.Players[i].Leave = ((int[])Parameters[(byte)ParameterCode.CountLeave])[i];
					if(Parameters.ContainsKey((byte)ParameterCode.Color))
						room.Players[i].Color = ((ColorPlayer[])Parameters[(byte)ParameterCode.Color])[i];
					if(Parameters.ContainsKey((byte)ParameterCode.Numb))
						room.Players[i].NumbLocation = ((int[])Parameters[(byte)ParameterCode.Numb])[i];
					if(Parameters.ContainsKey((byte)ParameterCode.Gender))
						room.Players[i].Gender = ((bool[])Parameters[(byte)ParameterCode.Gender])[i];
					// Leader is worked out here rather than sent. It is true only for the player
					// whose login equals the room's leader login.
					room.Players[i].Leader = room.LoginLeader == room.Players[i].Login;
				}
			}
			else
			{
				// Needs an Id key that matches a stored player.
				Player p = room.Players.Find(n => n.Id == (long)Parameters[(byte)ParameterCode.Id]);
				if(Parameters.ContainsKey((byte)ParameterCode.Ready))
					p.Ready = (bool)Parameters[(byte)ParameterCode.Ready];
				if(Parameters.ContainsKey((byte)ParameterCode.Score))
					p.Score = (long)Parameters[(byte)ParameterCode.Score];
				if(Parameters.ContainsKey((byte)ParameterCode.Color))
					p.Color = (ColorPlayer)(int)Parameters[(byte)ParameterCode.Color];
				if(Parameters.ContainsKey((byte)ParameterCode.Gender))
					p.Gender = (bool)Parameters[(byte)ParameterCode.Gender];
			}
		}

		// Status decides the screen. Open shows room settings. Start takes the same start path as
		// the GameCreated event, keeping these parameters for CreateGameNetwork.
		if(room.Status == StatusGame.Open)
			menu.state = StateMenu.SettingRoom;
		if(room.Status == StatusGame.Start)
		{
			created = true;
			Data.networking = true;
			createParameters = Parameters;
			menu.StartGame();
		}
	}

	private void GetMessage(EventData eventData)
	{
		// The message goes to chat.GetFastMessage with the sender found by Id in the current room,
		// so a room must exist.
		chat.GetFastMessage(eventData.Parameters[(byte)ParameterCode.ChatMessage].ToString(), room.Players.Find(n => n.Id == (long)eventData.Parameters[(byte)ParameterCode.Id]));
	}

	private void GetFastMessage(EventData eventData)
	{
		// Fast messages take the same path as regular ones, read from the ChatFastMessage key.
		chat.GetFastMessage(eventData.Parameters[(byte)ParameterCode.ChatFastMessage].ToString(), room.Players.Find(n => n.Id == (long)eventData.Parameters[(byte)ParameterCode.Id]));
	}

	private void Registration(OperationResponse operationResponse)
	{
		// The menu returns to login and shows the completion message only when MessageBox is true.
		// Otherwise nothing changes.
		if((bool)operationResponse.Parameters[(byte)ParameterCode.MessageBox])
		{
			menu.state = StateMenu.Login;
			Controls.AddMessage(Data.GetMessageBoxRegistrationComplite());
		}
	}

	private void ReturnAllCountry(Dictionary<byte, object> dictionary)
	{
		// Builds a fresh map from parallel name and id arrays. A repeated country name makes
		// Dictionary.Add throw.
		country = new Dictionary<string, int>();
		string[] countryName = (string[])dictionary[(byte)ParameterCode.CountryName];
		int[] id = (int[])dictionary[(byte)ParameterCode.IdCountry];
		for(int i = 0; i < countryName.Length; i++)
			country.Add(countryName[i], id[i]);
	}

	private void ResponseEndGame(Dictionary<byte, object> dictionary)
	{
		int rezult = (byte)dictionary[(byte)ParameterCode.TypeEndGame];
		string playerWin = (string)dictionary[(byte)ParameterCode.PlayerWin];
		string playerLose = (string)dictionary[(byte)ParameterCode.PlayerLose];
		int countWin = (int)dictionary[(byte)ParameterCode.CountWinEndGame];
		int countLose = (int)dictionary[(byte)ParameterCode.CountLoseEndGame];
		// Draw is the default and stays when rezult is 0 and a room is known.
		RezultGame rezultGame = RezultGame.Draw;
		List<Player> players;
		// Without a room or local player, the result is shown as Win, with placeholder players
		// built from the two logins.
		if (Instance == null || Instance.player == null || Instance.room == null || Instance.room.Players == null)
		{
			rezultGame = RezultGame.Win;
			// Без комнаты игроки известны только по логинам
			players = new List<Player> { new Player(playerWin, 0), new Player(playerLose, 0) };
		}
		else
		{
			players = Instance.room.Players;
			if (rezult != 0)
				rezultGame = Instance.player.Color == Instance.room.Players.Find(n => n != null && n.Login == playerWin).Color ? RezultGame.Win : RezultGame.Lose;
		}
		Controls.AddMessage(Data.GetMessageBoxEndGame(rezultGame, players.Find(n => n.Login == playerWin), players.Find(n => n.Login == playerLose), countWin, countLose));
		// After the message is queued, play pauses in the MatPat state.
		Data.state = State.Pause;
		Data.statePause = StatePause.MatPat;
	}

	private void ReturnDraw(Dictionary<byte, object> dictionary)
	{
		// A draw event without a Dialog key pauses play in the OfferDraw state. One that carries
		// Dialog changes nothing here.
		if (!dictionary.ContainsKey((byte)ParameterCode.Dialog))
		{
			Data.state = State.Pause;
			Data.statePause = StatePause.OfferDraw;
		}
	}
}
