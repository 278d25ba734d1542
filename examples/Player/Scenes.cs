using UnityEngine;

/// <summary>
/// What each scene of the game holds (the engine's scenes are not part of the scripts).
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Menu", () =>
		{
			new GameObject("PhotonServer").AddComponent<PhotonServer>();
			GameObject menu = new GameObject("Menu");
			menu.AddComponent<Menu>();
			menu.AddComponent<Controls>();
			menu.AddComponent<MusicManager>();
			Audio();
		});
		Engine.RegisterScene("Game", Game);
		Engine.RegisterScene("TripleGame", () =>
		{
			Game();
			// Клетки доски на троих: j 0-3 при i 0-7, j 4-7 при i 4-11, j 8-11 при i 0-3 и 8-11
			for (int i = 0; i < 12; i++)
				for (int j = 0; j < 12; j++)
					if (j < 4 && i < 8 || j >= 4 && j < 8 && i >= 4 || j >= 8 && (i < 4 || i >= 8))
					{
						GameObject cell = new GameObject("Cell " + i + "; " + j);
						cell.AddComponent<Renderer>();
						cell.AddComponent<Collider>();
						cell.transform.position = new Vector3(j, 0, i);
						cell.transform.localScale = new Vector3(1, 0, 1);
					}
		});
	}

	static void Game()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("Directional light").AddComponent<Light>();
		Audio();
		GameObject game = new GameObject("Game");
		game.AddComponent<Main>();
		game.AddComponent<Controls>();
	}

	static void Audio()
	{
		GameObject audio = new GameObject("Audio");
		foreach (string clip in new[] { "ClickButton", "ClickComboBox", "ClickCheckBox" })
			audio.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
	}
}
