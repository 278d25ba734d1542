/*
 * Starts each game mode from the menu and checks the loaded scene, the board cells and the pieces
 * created, then covers the quest description, the first education step, the stored settings
 * defaults, turning hints off and leaving a game through the pause menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Theory]
	[InlineData("Classic", "Cell 7; 7", 32)]
	[InlineData("Poddavki", "Cell 7; 7", 32)]
	[InlineData("Izmena", "Cell 7; 7", 25)]
	[InlineData("Chapaev", "Cell 7; 7", 32)]
	[InlineData("Triple", "Cell 11; 11", 48)]
	[InlineData("Quest", "Cell 7; 7", 6)]
	[InlineData("Education", "Cell 7; 7", 32)]
	public void EachModeStartsFromTheMenu(string mode, string cell, int figures)
	{
		Stage.Play(mode);
		// Triple loads the TripleGame scene, which this line counts as the game scene.
		Assert.Equal("Game", Application.loadedLevelName == "TripleGame" ? "Game" : Application.loadedLevelName);
		Assert.Equal(mode, Data.typeGame.ToString());
		Assert.NotNull(GameObject.Find(cell));
		Assert.Equal(figures, Data.figures.Count);
		// Objects named after a colour, minus those starting with "Figure", must match the piece
		// count, so each piece adds one such object.
		Assert.Equal(figures, Engine.Objects.Count(o => o.name.EndsWith("White") || o.name.EndsWith("Black") || o.name.EndsWith("Red")) - Engine.Objects.Count(o => o.name.StartsWith("Figure")));
	}

	[Fact]
	public void AQuestShowsItsDescriptionBeforeItStarts()
	{
		Stage.Start();
		Stage.Press(Data.GetText("Mode/Quest"));
		Assert.Contains(GUI.Record, e => e.Contains("Белые начинают и ставят мат в один ход."));
		Assert.True(Stage.Shows("Мат в 1 ход"));
		Assert.EndsWith("Quest Mat 1", PlayerPrefs.GetString("FileQuestName"));
		Stage.Press(Data.GetText("Menu/Play"));
		Stage.Frames(3);
		Assert.Equal(TypeFigur.King, Data.cells[7, 7].figure.Type);
		// The opening quest allows two half-moves, White's mate and nothing more.
		Assert.Equal(2, Data.maxStepQuest);
		Assert.NotNull(Main.ai);
	}

	[Fact]
	public void TheFirstEducationStepShowsItsText()
	{
		Stage.Play("Education");
		Assert.Contains(GUI.Record, e => e.StartsWith("Box") && e.Contains("Шаг 1."));
		Assert.Equal(Data.cells[1, 4].figure, Data.selectFigure);
	}

	[Fact]
	public void TheSettingsDefaultsAreStoredFromTheFirstStart()
	{
		Stage.Start();
		Stage.Press(Data.GetText("Mode/Classic"));
		Assert.Equal(1f, GameObject.Find("Audio").GetComponents<AudioSource>().First(a => a.clip.name == "ClickButton").volume);
		Stage.Press(Data.GetText("Menu/Play"));
		Stage.Frames(3);
		Assert.Equal("Classic", PlayerPrefs.GetString("SetFigure"));
		// With default settings no piece highlight clones are created.
		Assert.DoesNotContain(Engine.Objects, o => o.name.StartsWith("BackLight") && o.name.EndsWith("(Clone)"));
	}

	[Fact]
	public void HintsOffInTheSettingsLeaveNoMoveMarks()
	{
		Stage.Start();
		Stage.Press(Data.GetText("Menu/Settings"));
		Rect label = Stage.Find(Data.GetText("Settings/Helpes"));
		// The click falls to the right of screen centre on the hints row and switches hints off
		// before the setting is stored.
		Stage.Click(Screen.width / 2f + 5, label.y + 5);
		Stage.Press(Data.GetText("Menu/Back"));
		Assert.True(PlayerPrefs.HasKey("Helpes"));
		Stage.Press(Data.GetText("Mode/Classic"));
		Stage.Press(Data.GetText("Menu/Play"));
		Stage.Frames(3);
		Stage.ClickCell(1, 4);
		Stage.Frames(2);
		Assert.Equal(Data.cells[1, 4].figure, Data.selectFigure);
		// The piece is still selected, but with hints off no move marks are drawn.
		Assert.DoesNotContain(Engine.Objects, o => o.name == "Move(Clone)");
	}

	[Fact]
	public void ExitInThePauseMenuComesBackToTheMenu()
	{
		Stage.Play("Classic");
		Stage.Press(Data.GetText("Menu"));
		Stage.Frames(1);
		Stage.Press(Data.GetText("Exit"));
		Stage.Frames(2);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(Stage.Shows(Data.GetText("Menu/Play")));
	}
}
