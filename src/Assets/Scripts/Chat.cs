/*
 * Shows a quick-chat panel of three fixed messages and a timed banner with the latest one. A
 * button sends its text through PhotonServer and shows it locally, and GetFastMessage shows a
 * message received from another player. Update must run every frame for the banner to time out,
 * and OnGUI draws both.
 */
using UnityEngine;

public class Chat
{
	bool open = false;

	float timeFastMessage = 0;
	string message = string.Empty;
	Player playerMessage;

	public Chat()
	{

	}

	public void GetFastMessage(string text, Player player)
	{
		message = text;
		// The banner stays up for 3 seconds of frame time, counted down in Update.
		timeFastMessage = 3;
		playerMessage = player;
	}

	private void FastMessage(string text)
	{
		message = text;
		timeFastMessage = 3;
		// Messages sent from this client are credited to the local player.
		playerMessage = PhotonServer.Instance.player;
	}

	public void Update()
	{
		if (timeFastMessage > 0)
			timeFastMessage -= Time.deltaTime;
	}

	public void OnGUI()
	{
		if (GUIButton.GUIDraw(new Rect(0, 110, 30, 25), "!"))
		{
			open = !open;
		}
		if (open)
		{
			if (GUIButton.GUIDraw(new Rect(40, 110, 30, 25), "1"))
			{
				PhotonServer.Instance.SendChatFastMessage("Привет номер раз!");
				FastMessage("Привет номер раз!");
			}
			if (GUIButton.GUIDraw(new Rect(80, 110, 30, 25), "2"))
			{
				PhotonServer.Instance.SendChatFastMessage("Привет номер два!");
				FastMessage("Привет номер два!");
			}
			if (GUIButton.GUIDraw(new Rect(120, 110, 30, 25), "3"))
			{
				PhotonServer.Instance.SendChatFastMessage("И еще один привет!");
				FastMessage("И еще один привет!");
			}
		}

		if (timeFastMessage > 0)
		{
			if (!PhotonServer.Instance.player.Viewer)
			{
				GUI.Box(new Rect(Screen.width - 350, 110, 350, 25), message);
			}
			else
			{
				// A viewer sees the banner on the sender's side: NumbLocation 0 puts it left and 1
				// puts it right; any other value draws no banner.
				if (playerMessage.NumbLocation == 0)
				{
					GUI.Box(new Rect(0, 110, 350, 25), message);
				}
				if (playerMessage.NumbLocation == 1)
				{
					GUI.Box(new Rect(Screen.width - 350, 110, 350, 25), message);
				}
			}
		}
	}
}
