/*
 * Checks the project's immediate-mode GUI controls, each drawn inside Stage.Gui while Stage and
 * Input feed clicks, drags, typing, keys and scrolling. Tests cover buttons and the message-box
 * stack that blocks input outside the top box, combo boxes, text and password boxes, clamped track
 * and scroll bars, tables, scrolling containers with child alignment, check boxes and select
 * items. Results are read from the controls' properties or from GUI.Record, the log of drawn
 * elements.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GuiTests
{
	[Fact]
	public void AClickIsAPressAndAReleaseInsideAndAMessageBoxBlocksAllButItsOwn()
	{
		GUIButton button = new GUIButton(new Rect(100, 100, 100, 30), "Own", "Own", "Reg");
		GUIButton inner = new GUIButton(new Rect(10, 10, 100, 30), "Inner", "Inner", "Reg");
		// The inner button sits at (10, 10) inside a container at (400, 400), so on screen it
		// covers x 410 to 510 and y 410 to 440.
		GUIMessageBox box = new GUIMessageBox(string.Empty, MessageButton.None, new GUIContainer(new Rect(400, 400, 200, 100), inner));
		int instance = 0, stat = 0;
		Stage.Gui(() =>
		{
			if (button.GUIDraw()) instance++;
			if (GUIButton.GUIDraw(new Rect(100, 100, 100, 30), "Static")) stat++;
			if (Controls.currentMessageBox != null) Controls.currentMessageBox.GUIDraw();
		});
		Stage.Click(150, 115);
		Assert.Equal(1, instance);
		Assert.Equal(1, stat);
		// A drag that starts outside and ends inside is not a click; both press and release must
		// fall on the button.
		Stage.Drag(10, 10, 150, 115);
		Assert.Equal(1, instance);

		// While a message box is shown, clicks outside it reach neither button, but its own inner
		// button still receives one.
		Controls.AddMessage(box);
		Stage.Click(150, 115);
		Assert.Equal(1, instance);
		Assert.Equal(1, stat);
		Stage.Click(450, 420);
		Assert.True(inner.Clicker);
	}

	[Fact]
	public void AComboBoxOpensPicksALineAndCloses()
	{
		GUIComboBox combo = new GUIComboBox(new Rect(100, 100, 200, 30), new[] { "a", "b", "c" });
		bool picked = false;
		Stage.Gui(() => picked |= combo.GUIDraw());
		// The effects volume of 50 is read as 0.5 on the combo's click sound.
		PlayerPrefs.SetInt("SoundEffectValue", 50);
		Stage.Click(150, 115);
		Assert.True(combo.Open);
		Assert.Equal(0.5f, GameObject.Find("Audio").GetComponents<AudioSource>().First(a => a.clip.name == "ClickComboBox").volume);
		// An open list counts as a shown message, so other controls are blocked until it closes.
		Assert.True(Controls.messageShowed);
		// This click falls on the second line of the open list, index 1 ("b"), which picks it and
		// closes the list.
		Stage.Click(150, 175);
		Stage.Frames(1);
		Assert.True(picked);
		Assert.Equal(1, combo.CurrentText);
		Assert.Equal("b", combo.Text);
		Assert.False(combo.Open);
		Assert.False(Controls.messageShowed);
	}

	[Fact]
	public void TextBoxesEditTheTypedTextAndAPasswordBoxHidesIt()
	{
		GUITextBox text = new GUITextBox(new Rect(100, 100, 200, 30), string.Empty);
		GUITextBox password = new GUITextBox(new Rect(100, 200, 200, 30), string.Empty, true);
		Stage.Gui(() => { text.GUIDraw(); password.GUIDraw(); });
		// Typing goes to the focused box only: clicking the second box moves focus, so "pw" leaves
		// "ab" untouched.
		Stage.Click(150, 115);
		Input.Type("abc");
		Stage.Frames(1);
		Input.Key(KeyCode.Backspace);
		Stage.Frames(1);
		Assert.Equal("ab", text.Text);
		Assert.True(text.textChange);
		Stage.Click(150, 215);
		Input.Type("pw");
		Stage.Frames(2);
		Assert.Equal("pw", password.Text);
		Assert.Equal("ab", text.Text);
		// The password field is drawn with one asterisk per character, so two typed characters
		// show as " **".
		Assert.Contains(GUI.Record, e => e.StartsWith("PasswordField") && e.EndsWith(" **"));
	}

	[Fact]
	public void TrackAndScrollBarsKeepTheirValueWithinBounds()
	{
		GUITrackBar track = new GUITrackBar(new Rect(100, 100, 200, 20), "Track", 50, 0, 100);
		GUIScrollBar scroll = new GUIScrollBar(new Rect(500, 100, 20, 200), "Scroll", 4, 0, 5);
		Stage.Gui(() => { track.GUIDraw(); scroll.GUIDraw(); });
		// The setter clamps to the range 0 to 100, so 150 becomes 100.
		track.Value = 150;
		Assert.Equal(100, track.Value);
		track.Value = 50;
		Stage.Frames(1);
		// The thumb for value 50 is pressed at 100 + 200 / 10 * 9 / 100 * 50 + 5 = 195, about half
		// of the 180-pixel travel along the bar.
		Input.Press(100 + 200 / 10f * 9 / 100 * 50 + 5, 110);
		Stage.Frames(1);
		// Dragging far past the right end stays clamped at the maximum of 100.
		Input.MoveMouse(900, 110);
		Stage.Frames(1);
		Input.Release(900, 110);
		Stage.Frames(1);
		Assert.Equal(100, track.Value);
		// Two clicks at the lower end raise 4 to the maximum of 5, where it stops; setting -3
		// clamps to 0.
		Stage.Click(510, 295);
		Stage.Click(510, 295);
		Assert.Equal(5, scroll.Value);
		scroll.Value = -3;
		Assert.Equal(0, scroll.Value);
	}

	[Fact]
	public void ATableReturnsTheRowPressed()
	{
		GUITable table = new GUITable(new Rect(100, 100, 400, 300), new[] { "N", "Name" }, new float[] { 50, 200 });
		List<string[]> lines = new List<string[]> { new[] { "1", "one" }, new[] { "2", "two" } };
		int row = -1;
		Stage.Gui(() => { int r = table.GUIDraw(lines, row); if (r >= 0) row = r; });
		// With the table at y 100, a click at y 200 falls on the second line, index 1.
		Stage.Click(200, 200);
		Assert.Equal(1, row);
		Assert.True(Stage.Shows("two"));

		// A table made without column widths still draws its headers.
		GUITable even = new GUITable(new Rect(100, 100, 400, 300), new[] { "N", "Name" });
		for (int i = 0; i < 8; i++)
			lines.Add(new[] { i.ToString(), "more" });
		row = -1;
		Stage.Gui(() => { int r = even.GUIDraw(lines, row); if (r >= 0) row = r; });
		Assert.True(Stage.Shows("Name"));
		Input.MoveMouse(200, 200);
		Input.Scroll(-1);
		Stage.Frames(1);
		// After scrolling, a click at y 110 lands in the header area and selects no line, so row
		// stays -1.
		Stage.Click(200, 110);
		Assert.Equal(-1, row);
	}

	[Fact]
	public void AContainerPlacesItsChildrenAndScrollsWithinThem()
	{
		GUILabel near = new GUILabel(new Rect(10, 20, 50, 30), "near", "Reg");
		GUILabel far = new GUILabel(new Rect(0, 150, 50, 30), "far", "Reg");
		GUIContainer container = new GUIContainer(new Rect(100, 100, 200, 100), near, far);
		// Children are placed relative to the container, so (10, 20) inside (100, 100) becomes
		// (110, 120).
		Assert.Equal(new Rect(110, 120, 50, 30), near.Rectangle);
		Stage.Gui(() => container.GUIDraw());
		Assert.False(Stage.Shows("far"));
		container.scrollVertical = 500;
		Stage.Frames(1);
		// Scrolling is limited to the content's bottom, 150 + 30 = 180, minus the view height of
		// 100, so 500 becomes 80.
		Assert.Equal(80, container.scrollVertical);
		Assert.True(Stage.Shows("far"));
		container.scrollVertical = 0;
		Input.MoveMouse(150, 150);
		Input.Scroll(-1);
		Stage.Frames(1);
		Assert.Equal(10, container.scrollVertical, 3);
		near.SetAlignment(Alignment.DownRigth);
		// Down-right puts the child at the container's right and bottom edges less its size: 300 -
		// 50 = 250 and 200 - 30 = 170, which is (150, 70) locally.
		Assert.Equal(new Rect(250, 170, 50, 30), near.Rectangle);
		Assert.Equal(new Rect(150, 70, 50, 30), near.LocalRect);
	}

	[Fact]
	public void AMessageBoxAnswersOkCancelOrNothingAndOkToReturn()
	{
		GUIMessageBox box = new GUIMessageBox("Question", MessageButton.OkCancel);
		MessageButtonRezult answer = MessageButtonRezult.NoRezult;
		Stage.Gui(() => { MessageButtonRezult r = Controls.currentMessageBox.GUIDraw(); if (r != MessageButtonRezult.NoRezult) answer = r; });
		// Message boxes stack and only the top one, the last added, is drawn and answered.
		Controls.AddMessage(new GUIMessageBox("Below", MessageButton.None));
		Controls.AddMessage(box);
		Stage.Frames(1);
		Assert.Equal(MessageButtonRezult.NoRezult, answer);
		Stage.Press(Data.GetText("No"));
		Assert.Equal(MessageButtonRezult.Cancel, answer);
		Stage.Press(Data.GetText("Yes"));
		Assert.Equal(MessageButtonRezult.Ok, answer);
		answer = MessageButtonRezult.NoRezult;
		// Return answers Ok just as the Yes button does.
		Input.Key(KeyCode.Return);
		Stage.Frames(1);
		Assert.Equal(MessageButtonRezult.Ok, answer);

		// Removing the top box shows the one below, which has no buttons, so nothing named Button
		// is drawn.
		Controls.RemoveMessage();
		Assert.Equal("Below", Controls.currentMessageBox.Text);
		Stage.Frames(1);
		Assert.DoesNotContain(GUI.Record, e => e.StartsWith("Button"));
		// With the stack empty there is no current box and messageShowed is cleared.
		Controls.RemoveMessage();
		Assert.Null(Controls.currentMessageBox);
		Assert.False(Controls.messageShowed);
	}

	[Fact]
	public void ACheckBoxAndASelectItemChangeOnAClick()
	{
		GUIChecked check = new GUIChecked(new Rect(100, 100, 20, 20), "Check");
		GUISelectItem select = new GUISelectItem(new Rect(300, 100, 200, 30), new[] { "x", "y" }, null, null, null);
		Stage.Gui(() => { check.GUIDraw(); select.GUIDraw(); });
		Stage.Click(110, 110);
		Assert.True(check.Flag);
		// A click near the right end of the select item moves it forward to index 1, and one near
		// the left end moves it back to 0.
		Stage.Click(490, 115);
		Assert.Equal(1, select.CurrentText);
		Stage.Click(310, 115);
		Assert.Equal(0, select.CurrentText);
	}
}
