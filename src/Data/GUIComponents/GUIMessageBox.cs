/*
 * Shows a message box over the centre half of the screen with Yes/No buttons and reports, per
 * call, which choice if any was made. The instance form keeps text, button layout and an optional
 * container of child controls. A button press counts only while the instance is
 * Controls.currentMessageBox; the static forms make no such check. Calls belong in a GUI pass,
 * since results come from GUI button calls and Event.current, and callers keep calling until
 * something other than NoRezult comes back.
 */
using System;
using UnityEngine;

	/// <summary>
	/// Selects the buttons drawn: Ok draws one centred Yes button, OkCancel draws Yes and No, and
	/// None draws neither.
	/// </summary>
	[Flags]
	public enum MessageButton
	{
		Ok=0,
		OkCancel=2,
		None=3
	}
	/// <summary>
	/// Per-call outcome; NoRezult means nothing was chosen during this call.
	/// </summary>
	[Flags]
	public enum MessageButtonRezult
	{
		Ok=1,
		Cancel=2,
		NoRezult = 4,
	}

	public class GUIMessageBox : GUIObject
	{
		#region Variables

		private MessageButton button;
		private MessageButtonRezult buttonRezult;
		private GUIRichLabel label;
		/// <summary>
		/// When set, the instance GUIDraw draws this container in place of the box and label and
		/// reads its ButtonYes and ButtonNo children.
		/// </summary>
		GUIContainer container;

		#endregion

		#region Initialization

		public GUIMessageBox(string text)
		{
			Text = text;
			button = MessageButton.Ok;
			// Half-screen box found by integer division, e.g. 1920x1080 gives x 480, y 270, width
			// 960, height 540. The label is inset 10 px and leaves 50 px at the bottom for the
			// buttons.
			Rectangle = new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2);
			label = new GUIRichLabel(new Rect(Rectangle.x + 10, Rectangle.y + 10, Rectangle.width - 20, Rectangle.height - 50), Text);
		}
		public GUIMessageBox(string text, MessageButton button)
		{
			Text = text;
			Button = button;
			Rectangle = new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2);
			label = new GUIRichLabel(new Rect(Rectangle.x + 10, Rectangle.y + 10, Rectangle.width - 20, Rectangle.height - 50), Text);
		}
		public GUIMessageBox(string text, MessageButton button, GUIContainer container)
		{
			Text = text;
			Button = button;
			this.container = container;

			Rectangle = new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2);
			label = new GUIRichLabel(new Rect(Rectangle.x + 10, Rectangle.y + 10, Rectangle.width - 20, Rectangle.height - 50), Text);
		}

		#endregion

		#region Properties

		public MessageButtonRezult ButtonRezult
		{
			get
			{
				return buttonRezult;
			}
			set
			{
				buttonRezult = value;
			}
		}

		public MessageButton Button
		{
			get
			{
				return button;
			}
			set
			{
				button = value;
			}
		}

		public GUIContainer Container
		{
			get
			{
				return container;
			}

			set
			{
				container = value;
			}
		}

        #endregion

		#region Methods

		/// <summary>
		/// Checks run in a fixed order and the first match returns: container children, then the
		/// Return key, then the drawn buttons.
		/// </summary>
		public MessageButtonRezult GUIDraw()
		{
			if (container != null)
			{
				container.GUIDraw();
				if(container.childs.Find(n=>n.Name == "ButtonYes")!=null)if(container.childs.Find(n=>n.Name == "ButtonYes").Clicker)return MessageButtonRezult.Ok;
				if(container.childs.Find(n=>n.Name == "ButtonNo")!=null)if(container.childs.Find(n=>n.Name == "ButtonNo").Clicker)return MessageButtonRezult.Cancel;
				//тут проверим на нажатие кнопок, если они имеются нажатие сразу возвращаем рузультат
			}
			else
			{
				GUI.Box(Rectangle, string.Empty);
				// Copies Text into the label on every call so changes to Text after construction
				// are shown.
				label.Text = Text;
				label.GUIDraw();
			}
			//тут и проверяем нажатие кнопок и отрисовку
			if (Event.current.keyCode == KeyCode.Return)
				return MessageButtonRezult.Ok;
			// The single Yes button is centred: width/2 - 100 puts the 200 px button's middle at
			// the box's middle, e.g. 480 - 100 + 480 = 860 for the 960 px box at x 480. y = height
			// - 35 leaves 10 px below its 25 px height.
			if (Button == MessageButton.Ok)
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 2 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("Yes"),this)&&Controls.currentMessageBox==this)
			 		return MessageButtonRezult.Ok;
			// Yes and No sit at one third and two thirds of the width, e.g. x 700 and 1020 for
			// that box.
			if (Button == MessageButton.OkCancel)
			{
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 3 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("Yes"), this) && Controls.currentMessageBox == this)
					return MessageButtonRezult.Ok;
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 3 * 2 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("No"), this) && Controls.currentMessageBox == this)
					return MessageButtonRezult.Cancel;
			}
			return MessageButtonRezult.NoRezult;
		}
		/// <summary>
		/// Draws a caller-sized box with an optional container inside; a null container draws only
		/// the box and buttons.
		/// </summary>
		public static MessageButtonRezult GUIDraw(Rect Rectangle, MessageButton Button, GUIContainer container)
		{
			GUI.Box(Rectangle, string.Empty);
			if (container != null)
				container.GUIDraw();
			if (Event.current.keyCode == KeyCode.Return)
				return MessageButtonRezult.Ok;
			if (Button == MessageButton.Ok)
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 2 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("Yes")))
					return MessageButtonRezult.Ok;
			if (Button == MessageButton.OkCancel)
			{
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 3 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("Yes")))
					return MessageButtonRezult.Ok;
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 3 * 2 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("No")))
					return MessageButtonRezult.Cancel;
			}
			return MessageButtonRezult.NoRezult;
		}
		/// <summary>
		/// Uses the same half-screen layout as the constructors and draws the text through
		/// GUIObject.GUIDraw into the inset area.
		/// </summary>
		public static MessageButtonRezult GUIDraw(MessageButton Button, string text)
		{
			Rect Rectangle = new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2);
			GUI.Box(Rectangle, string.Empty);
			GUIObject.GUIDraw(new Rect(Rectangle.x + 10, Rectangle.y + 10, Rectangle.width - 20, Rectangle.height - 50), text);
			if (Event.current.keyCode == KeyCode.Return)
				return MessageButtonRezult.Ok;
			if (Button == MessageButton.Ok)
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 2 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("Yes")))
					return MessageButtonRezult.Ok;
			if (Button == MessageButton.OkCancel)
			{
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 3 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("Yes")))
					return MessageButtonRezult.Ok;
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 3 * 2 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("No")))
					return MessageButtonRezult.Cancel;
			}
			return MessageButtonRezult.NoRezult;
		}
		/// <summary>
		/// Requires a non-null container, since it is drawn without a check; its children are not
		/// read for a result.
		/// </summary>
		public static MessageButtonRezult GUIDraw(MessageButton Button, GUIContainer container)
		{
			Rect Rectangle = new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2);
			GUI.Box(Rectangle, string.Empty);
			container.GUIDraw();
			if (Event.current.keyCode == KeyCode.Return)
				return MessageButtonRezult.Ok;
			if (Button == MessageButton.Ok)
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 2 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("Yes")))
					return MessageButtonRezult.Ok;
			if (Button == MessageButton.OkCancel)
			{
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 3 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("Yes")))
					return MessageButtonRezult.Ok;
				if (GUIButton.GUIDraw(new Rect(Rectangle.width / 3 * 2 - 100 + Rectangle.x, Rectangle.height - 35 + Rectangle.y, 200, 25), Data.GetText("No")))
					return MessageButtonRezult.Cancel;
			}
			return MessageButtonRezult.NoRezult;
		}
		#endregion
	}
