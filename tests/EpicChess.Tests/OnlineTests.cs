/*
 * Plays the online client against PhotonPeer.Last, which records each operation the client sends
 * in Sent and lets a test push operation responses with Respond and server events with Raise.
 * Helpers log a user in, send a room update and create a Classic game from a byte board, so tests
 * cover login, registration, the room list, joining and readiness, moves sent and received, draw
 * offers, stalemate and the end of a game. Parameters are keyed by ParameterCode cast to byte, as
 * the client reads them.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using PhotonCommon;
using UnityEngine;
using Xunit;

public class OnlineTests
{
	static PhotonPeer Server { get { return PhotonPeer.Last; } }

	static Dictionary<byte, object> Sent(OperationCode code)
	{
		// Takes the most recent operation with the given code; Last throws if none was sent.
		return Server.Sent.Last(o => o.Code == (byte)code).Parameters;
	}

	static Dictionary<byte, object> Parameters(params object[] pairs)
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		// Takes alternating code and value arguments; an odd count throws IndexOutOfRangeException
		// at the last code.
		for (int i = 0; i < pairs.Length; i += 2)
			parameters[(byte)(ParameterCode)pairs[i]] = pairs[i + 1];
		return parameters;
	}

	static void Type(string field, string text)
	{
		Rect label = Stage.Find(Data.GetText(field));
		// The text box sits left of screen centre on the label's row, so the click lands inside it
		// and gives it focus.
		Stage.Click(Screen.width / 2f - Screen.width / 8f + 10, label.y + 10);
		Input.Type(text);
		Stage.Frames(1);
	}

	static void Login()
	{
		Stage.Start(false);
		Type("Login/Email", "alice@mail.ru");
		Type("Login/Password", "secret");
		Stage.Press(Data.GetText("Login/Enter"));
		// An OK response carrying the user's id, login, email and logo finishes the login and
		// opens the main menu.
		Server.Respond((byte)OperationCode.Login, Parameters(ParameterCode.ReturnCode, (byte)ErrorCode.OK, ParameterCode.Id, 7L,
			ParameterCode.Login, "alice", ParameterCode.Email, "alice@mail.ru", ParameterCode.Logo, string.Empty));
		Stage.Frames(2);
	}

	static void EnterRoom(StatusGame status)
	{
		// The players' arrays line up by index, so each login has its id, ready flag, colour and
		// score; the first login is also the leader, which makes the logged-in user the leader.
		Server.Raise((byte)EventCode.UpdateRoom, Parameters(ParameterCode.RoomName, "Room", ParameterCode.Leader, "alice",
			ParameterCode.Login, new[] { "alice", "bob" }, ParameterCode.Id, new[] { 7L, 8L }, ParameterCode.Ready, new[] { false, true },
			ParameterCode.Color, new[] { ColorPlayer.White, ColorPlayer.Black }, ParameterCode.Score, new[] { 1500L, 1400L },
			ParameterCode.StatusGame, (int)status, ParameterCode.TypeTime, (int)TypeTime.StepIsLimited, ParameterCode.TimeValue, 0));
		Stage.Frames(2);
	}

	static void OnlineGame()
	{
		Login();
		EnterRoom(StatusGame.Open);
		Stage.Frames(1);
		// Bytes are indexed row * 8 + column: row 0 gets back, row 1 gets 1, row 6 gets 7, and row
		// 7 gets back + 6.
		byte[] board = new byte[64];
		byte[] back = { 2, 3, 4, 5, 6, 4, 3, 2 };
		for (int i = 0; i < 8; i++)
		{
			board[i] = back[i];
			board[8 + i] = 1;
			board[48 + i] = 7;
			board[56 + i] = (byte)(back[i] + 6);
		}
		// Clearing index 15 (row 1, column 7) leaves 31 pieces and that cell empty.
		board[8 + 7] = 0;
		Server.Raise((byte)EventCode.GameCreated, new Dictionary<byte, object> { { 7, (int)TypeGame.Classic }, { 15, board }, { 16, (int)ColorPlayer.White } });
		Stage.Frames(4);
	}

	[Fact]
	public void AnAcceptedLoginSetsTheUserSavesTheEmailAndOpensTheMenu()
	{
		Stage.Start(false);
		Assert.Equal(StateMenu.Login, PhotonServer.Instance.menu.state);
		Type("Login/Email", "alice@mail.ru");
		Type("Login/Password", "secret");
		// The password box draws six asterisks for the six typed characters.
		Assert.Contains(GUI.Record, e => e.StartsWith("PasswordField") && e.EndsWith(" ******"));
		Rect save = Stage.Find(Data.GetText("Login/SaveEmail"));
		// The click left of the label ticks the save-email box, so the email is stored in
		// PlayerPrefs after the login succeeds.
		Stage.Click(save.x - 10, save.y + 10);
		Stage.Press(Data.GetText("Login/Enter"));
		Assert.Equal("alice@mail.ru", Sent(OperationCode.Login)[(byte)ParameterCode.LoginEmail]);
		Assert.Equal("secret", Sent(OperationCode.Login)[(byte)ParameterCode.Password]);
		Server.Respond((byte)OperationCode.Login, Parameters(ParameterCode.ReturnCode, (byte)ErrorCode.OK, ParameterCode.Id, 7L,
			ParameterCode.Login, "alice", ParameterCode.Email, "alice@mail.ru", ParameterCode.Logo, string.Empty));
		Stage.Frames(2);
		Assert.Equal("alice", PhotonServer.Instance.user.Login);
		Assert.Equal("alice@mail.ru", PlayerPrefs.GetString("SaveEmail"));
		Assert.Equal(StateMenu.Main, PhotonServer.Instance.menu.state);
	}

	[Fact]
	public void ARefusedLoginMarksTheFields()
	{
		Stage.Start(false);
		Stage.Press(Data.GetText("Login/Enter"));
		// NotExist marks both fields, while the later ErrorPassword marks only the password, and
		// the user stays null.
		Server.Respond((byte)OperationCode.Login, Parameters(ParameterCode.ReturnCode, (byte)ErrorCode.NotExist));
		Stage.Frames(2);
		Assert.True(Stage.Shows(Data.GetText("Login/ErrorLogin")) && Stage.Shows(Data.GetText("Login/ErrorPassword")));
		Stage.Press(Data.GetText("Login/Enter"));
		Server.Respond((byte)OperationCode.Login, Parameters(ParameterCode.ReturnCode, (byte)ErrorCode.ErrorPassword));
		Stage.Frames(2);
		Assert.True(Stage.Shows(Data.GetText("Login/ErrorPassword")));
		Assert.False(Stage.Shows(Data.GetText("Login/ErrorLogin")));
		Assert.Null(PhotonServer.Instance.user);
	}

	[Fact]
	public void ARoomThatRefusedThePasswordLeadsBackToTheRoomList()
	{
		Login();
		Stage.Press(Data.GetText("Menu/Online"));
		// The room list is sent as parallel arrays with one entry per room.
		Server.Respond((byte)OperationCode.GetAllRoom, Parameters(ParameterCode.RoomName, new[] { "Room" }, ParameterCode.Id, new[] { 3 },
			ParameterCode.Password, new[] { true }, ParameterCode.Leader, new[] { "bob" }, ParameterCode.TypeGame, new[] { TypeGame.Classic },
			ParameterCode.TypeTime, new[] { TypeTime.StepIsLimited }, ParameterCode.TimeValue, new[] { 0 }, ParameterCode.CountPlayers, new[] { 1 },
			ParameterCode.StatusGame, new[] { StatusGame.Open }));
		Stage.Frames(2);
		Rect row = Stage.Find("Room");
		Stage.Click(row.x + 5, row.y + 5);
		Rect password = Stage.Find(Data.GetText("Online/RoomPassword"));
		// The password field sits under its label, so the click below it gives the field focus.
		Stage.Click(password.x + 10, password.yMax + 10);
		Input.Type("wrong");
		Stage.Frames(1);
		Stage.Press(Data.GetText("Online/Join"));
		Assert.Equal("wrong", Sent(OperationCode.JoinRoom)[(byte)ParameterCode.Password]);
		// After the refusal the client waits in the room setup state, and leaving sends LeaveRoom
		// and brings back the room list.
		Server.Respond((byte)OperationCode.JoinRoom, Parameters(ParameterCode.ReturnCode, (byte)ErrorCode.ErrorPassword));
		Stage.Frames(2);
		Assert.Equal(StateMenu.SettingRoom, PhotonServer.Instance.menu.state);
		Stage.Press(Data.GetText("Room/Leave"));
		Assert.Equal(StateMenu.Online, PhotonServer.Instance.menu.state);
		Assert.Contains(Server.Sent, o => o.Code == (byte)OperationCode.LeaveRoom);
		Assert.True(Stage.Shows(Data.GetText("Online/Join")));
	}

	[Fact]
	public void RegistrationSendsTheFieldsAndComesBackToTheLogin()
	{
		Stage.Start(false);
		Stage.Press(Data.GetText("Login/Registration"));
		Assert.Contains(Server.Sent, o => o.Code == (byte)OperationCode.GetAllCountry);
		// Countries come as parallel name and id arrays; with no choice made, the first country's
		// id, 7, is sent.
		Server.Raise((byte)EventCode.ReturnAllCountry, Parameters(ParameterCode.CountryName, new[] { "Россия", "Беларусь" }, ParameterCode.IdCountry, new[] { 7, 375 }));
		Stage.Frames(2);
		Rect login = Stage.Find(Data.GetText("Registration/Login"));
		Stage.Click(login.xMax + 10, login.y + 10);
		Input.Type("alice");
		Stage.Frames(1);
		Stage.Press(Data.GetText("Registration/Send"));
		Dictionary<byte, object> sent = Sent(OperationCode.Registration);
		Assert.Equal("alice", sent[(byte)ParameterCode.Login]);
		Assert.Equal(7, sent[(byte)ParameterCode.IdCountry]);
		// Receiving the MessageBox flag returns to the login menu with the completion message.
		Server.Respond((byte)OperationCode.Registration, Parameters(ParameterCode.MessageBox, true));
		Stage.Frames(2);
		Assert.Equal(StateMenu.Login, PhotonServer.Instance.menu.state);
		Assert.True(Stage.Shows(Data.GetText("Registration/Complite")));
		Stage.Press(Data.GetText("Return"));
		Assert.Null(Controls.currentMessageBox);
	}

	[Fact]
	public void TheRoomListFillsAndARoomUpdateOpensTheRoomWithItsPlayers()
	{
		Login();
		Stage.Press(Data.GetText("Menu/Online"));
		Assert.Contains(Server.Sent, o => o.Code == (byte)OperationCode.GetAllRoom);
		Server.Respond((byte)OperationCode.GetAllRoom, Parameters(ParameterCode.RoomName, new[] { "Room" }, ParameterCode.Id, new[] { 3 },
			ParameterCode.Password, new[] { false }, ParameterCode.Leader, new[] { "bob" }, ParameterCode.TypeGame, new[] { TypeGame.Classic },
			ParameterCode.TypeTime, new[] { TypeTime.StepIsLimited }, ParameterCode.TimeValue, new[] { 0 }, ParameterCode.CountPlayers, new[] { 1 },
			ParameterCode.StatusGame, new[] { StatusGame.Open }));
		Stage.Frames(2);
		Assert.True(Stage.Shows("Room"));
		Stage.Press(Data.GetText("Online/Create"));
		Assert.Equal("alice", Sent(OperationCode.CreateRoom)[(byte)ParameterCode.CreatorLogin]);
		Rect row = Stage.Find("Room");
		Stage.Click(row.x + 5, row.y + 5);
		Stage.Press(Data.GetText("Online/Join"));
		Assert.Equal(3, Sent(OperationCode.JoinRoom)[(byte)ParameterCode.RoomId]);

		EnterRoom(StatusGame.Open);
		Assert.Equal(StateMenu.SettingRoom, PhotonServer.Instance.menu.state);
		Assert.True(Stage.Shows("alice") && Stage.Shows("bob"));
		Assert.True(PhotonServer.Instance.player.Leader);
		// The ready button is labelled with its current state, "No", and pressing it sends Ready
		// as true.
		Stage.Press(Data.GetText("Room/Ready") + ": " + Data.GetText("No"));
		Assert.Equal(true, Sent(OperationCode.UpdatePlayer)[(byte)ParameterCode.Ready]);
		Stage.Press(Data.GetText("Room/Start"));
		Assert.Contains(Server.Sent, o => o.Code == (byte)OperationCode.StartGame);
	}

	[Fact]
	public void AGameCreatedByTheServerIsPlayedThroughIt()
	{
		OnlineGame();
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(31, Data.figures.Count);
		Assert.Null(Data.cells[1, 7].figure);
		Assert.Equal(TypeFigur.Queen, Data.cells[7, 3].figure.Type);

		Stage.Move(1, 4, 3, 4);
		// Each cell is sent as row * 8 + column: row 1, column 4 is 12 and row 3, column 4 is 28.
		Assert.Equal(new byte[] { 12, 28 }, (byte[])Sent(OperationCode.MoveFigure)[(byte)ParameterCode.Move]);
		// The opponent's move 52 to 36 is row 6, column 4 to row 4, column 4, after which White
		// moves again.
		Server.Raise((byte)EventCode.MoveFigure, Parameters(ParameterCode.Move, new byte[] { 52, 36 }));
		Stage.Frames(150);
		Assert.Equal(ColorPlayer.Black, Data.cells[4, 4].figure.Color);
		Assert.Equal(ColorPlayer.White, Data.hod);

		Stage.Press("bob (1400)");
		Assert.True(Data.showProfile);
		Assert.True(Stage.Shows(Data.GetText("Profile/Profile")) && Stage.Shows("bob"));
		// This click, placed from fractions of the screen size, falls inside the profile box and
		// closes it, leaving the game running.
		Stage.Click(Screen.width / 2 - Screen.width / 1.503937f / 2 + Screen.width / 1.632479f + 10, Screen.height / 2 - Screen.height / 1.233471f / 2 + Screen.height / 29.85f + 10);
		Stage.Frames(1);
		Assert.False(Data.showProfile);
		Assert.Null(Controls.currentMessageBox);
		Assert.Equal(State.Game, Data.state);
	}

	[Fact]
	public void AStalemateIsSentToTheServerAsADraw()
	{
		Login();
		EnterRoom(StatusGame.Open);
		// A near-empty board whose pawn move from row 1 to row 5, column 6 leaves the side to move
		// in stalemate.
		byte[] board = new byte[64];
		board[4] = 6;
		board[14] = 5;
		board[63] = 12;
		Server.Raise((byte)EventCode.GameCreated, new Dictionary<byte, object> { { 7, (int)TypeGame.Classic }, { 15, board }, { 16, (int)ColorPlayer.White } });
		Stage.Frames(4);
		Stage.Move(1, 6, 5, 6);
		Assert.True(Data.pat);
		// The stalemate is reported with EndGame and end type 3.
		Assert.Equal((byte)3, Sent(OperationCode.EndGame)[(byte)ParameterCode.TypeEndGame]);
	}

	[Fact]
	public void TheChatADrawOfferAndTheEndOfTheGameComeFromTheServer()
	{
		OnlineGame();
		Server.Raise((byte)EventCode.IncomingFastMessage, Parameters(ParameterCode.ChatFastMessage, "Привет!", ParameterCode.Id, 8L));
		Stage.Frames(2);
		Assert.True(Stage.Shows("Привет!"));
		Server.Raise((byte)EventCode.IncomingMessage, Parameters(ParameterCode.ChatMessage, "Как дела?", ParameterCode.Id, 8L));
		Stage.Frames(2);
		Assert.True(Stage.Shows("Как дела?"));

		Server.Raise((byte)EventCode.ReturnDraw, new Dictionary<byte, object>());
		Stage.Frames(2);
		Assert.Equal(StatePause.OfferDraw, Data.statePause);
		Assert.True(Stage.Shows(Data.GetText("OfferDraw")));
		// Refusing the offer sends OfferDraw with Dialog 2 and returns to the game.
		Stage.Press(Data.GetText("No"));
		Assert.Equal((byte)2, Sent(OperationCode.OfferDraw)[(byte)ParameterCode.Dialog]);
		Assert.Equal(State.Game, Data.state);

		// The end result shows the win, both rating changes with their signs and the other
		// player's name.
		Server.Raise((byte)EventCode.ReturnEndGame, Parameters(ParameterCode.TypeEndGame, (byte)1, ParameterCode.PlayerWin, "alice",
			ParameterCode.PlayerLose, "bob", ParameterCode.CountWinEndGame, 12, ParameterCode.CountLoseEndGame, -12));
		Stage.Frames(2);
		Assert.True(Stage.Shows(Data.GetText("Rezult/Win")));
		Assert.True(Stage.Shows("+12") && Stage.Shows("-12") && Stage.Shows("bob"));
		Stage.Press(Data.GetText("Rezult/End"));
		Stage.Frames(1);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(StateMenu.Main, PhotonServer.Instance.menu.state);
	}
}
