using UnityEngine;

/// <summary>
/// Игрок комнаты
/// </summary>
public class Player
{
	public long Id;
	public string Login;
	public bool Ready;
	public bool Viewer;
	public bool Leader;
	public bool Gender;
	public ColorPlayer Color;
	public string SetFigures = "Classic";
	public int NumbLocation;
	public long Score;
	public int Win, Lose, Leave;

	public Player(string login, int numbLocation)
	{
		Login = login;
		NumbLocation = numbLocation;
	}

	/// <summary>
	/// Табличка игрока на его стороне; нажатие показывает профиль
	/// </summary>
	public void GUIDraw()
	{
		Rect rect = new Rect(NumbLocation == 0 ? Screen.width / 63.66667f : Screen.width - Screen.width / 63.66667f - Screen.width / 7.290076f, Screen.height / 4.5f, Screen.width / 7.290076f, Screen.height / 12f);
		if (GUIButton.GUIDraw(rect, "Player", Login + " (" + Score + ")", "Reg") && !Data.showProfile)
		{
			Data.showProfile = true;
			Data.state = State.Pause;
			// Профиль рисует Main в ветке showProfile, у QuestWin своей отрисовки нет
			Data.statePause = StatePause.QuestWin;
			Controls.AddMessage(Data.GetProfile(this));
		}
	}
}
