using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

	/// <summary>
	/// Drop-down list: a main button with a label showing the selected item, plus a container
	/// holding one button per item that is drawn only while Open is true.
	/// </summary>
	public class GUIComboBox : GUIObject
	{
		#region Variables

		int currentText;
		string[] items;
		Texture2D fon;
		Texture2D textureMainButton;
		bool open;
		int countItemDisplay=4;//количество видимых итемов в списке
		public GUIButton buttonMain;
		public GUIContainer containerLine;
		public GUILabel label;
		List<GUIButton> buttonsLines;

		#endregion

		#region Initialization

        /// <summary>
        /// item must hold at least one string, because item[0] feeds the label and Text; an empty
        /// array throws here.
        /// </summary>
        public GUIComboBox(Rect rect, string[] item)
        {
            if (Resources.Load("Default/ComboBoxFon") != null)
                fon = (Texture2D)Resources.Load("Default/ComboBoxFon");

            if (Resources.Load("Default/ComboBox") != null)
                textureMainButton = (Texture2D)Resources.Load("Default/ComboBox");

            Rectangle = rect;
            containerLine = new GUIContainer(new Rect(rect.x, rect.yMax, rect.width, rect.height * countItemDisplay));//создаем контейнер, в котором будут находиться все наши итемы
            // The container shifts rows by whole multiples of scrollStep, so wheel scrolling moves
            // by full rows; a height below 1 would give a step of 0.
            containerLine.scrollStep = (int)rect.height;//устанавливаем шаг скрола "колесиком мышки", чтобы строки были как в танчиках, через 1
            label = new GUILabel(new Rect(rect.x, rect.y, rect.width - rect.height / 2f, rect.height), item[0], "Reg");//создаем лейбл
            Text = item[0];

            buttonMain = new GUIButton(rect, textureMainButton);//этой штукой мы будет раскрывать список кнопок

            Items = item;//вот тут я прописал, что для значения Items вызовется специально обработанный сетер Items. На этом этапе у нас создается все,от чего мы еще будем отталкиваться при составлении комбобокса

            buttonMain.Sound = TypeSound.ComboBox;
        }

		#endregion

		#region Properties

		/// <summary>
		/// The value is an index into Items, so anything outside 0..Items.Length-1 throws; the
		/// label and Text always follow it.
		/// </summary>
		public int CurrentText
		{
			get
			{
				return currentText;
			}
			set
			{
				currentText = value;
				label.Text = Items[currentText];
				Text = Items[currentText];
			}
		}
		/// <summary>
		/// Возвращает и устанавлвает текущее содержание итемов
		/// </summary>
		public string[] Items
		{
			get
			{
				return items;
			}
			set
			{
				// Every row is rebuilt. Row i sits at i*height inside the container, and rows
				// alternate the "ButtonComboBox1" and "ButtonComboBox2" styles by parity. An empty
				// array leaves no rows and keeps the previous selection text.
				containerLine.Clear();//очищаем наш контейнер
					items = value;// присваиваем наше полученоое значение в значение нашего класса
					buttonsLines = new List<GUIButton>();//создаем порожний лист со всеми нашуми строками 
					int a = 0;
					foreach (string s in items)
					{//в цикле мы создаем строки комбобокса, установив им поочердное то, что мы получили
						buttonsLines.Add(new GUIButton(new Rect(0,buttonsLines.Count*Rectangle.height,Rectangle.width,Rectangle.height),"ButtonComboBox"+((a%2==0)?"1":"2"), s,"Reg"));//создаем кнопку с нужными нам значениями и добавляем ее в лист
						containerLine.Add(buttonsLines[buttonsLines.Count-1]);//добавляем эту кнопку в контейнер
						// New rows join the exception list only when the box itself is already in
						// it.
						if(Controls.objectExeption.Contains(this))Controls.objectExeption.Add(buttonsLines[buttonsLines.Count-1]);//добавляем строки в лист из эксепшн
						a++;//счетчик для определения одна строка или вторая
					}
					if (items.Length > 0)//проверяем, добавили ли мы что-нить в наш комбобокс
						CurrentText = 0;//делаем это видимым для пользователя
			}
		}
		public bool Open
		{
			get
			{
				return open;
			}
			set
			{
				open = value;
				// While a message box is shown, only the flag changes and Controls is left alone.
				// Closing clears the whole exception list, not just this box's entries.
				if (Controls.currentMessageBox == null)
				{
					Controls.messageShowed = open;//устанавливаем чтоб нельзя было наводить курсор мышки за пределы комбобокса, если он открыт
					if (open)
					{
						Controls.objectExeption.AddRange(containerLine.childs);//если мы открыли коробочку, то добавляем строки в эксепшн
						Controls.objectExeption.Add(buttonMain);//добавляем главную кнопку
					}
					else Controls.objectExeption.Clear();//если же закрыта,то очищаем
				}
			}
		}

		#endregion

		#region Methods
		//основной метод, который будет отображать комбобокс
		public override bool GUIDraw()
		{
            // Boxes narrower than an eighth of the screen use the "Lite" textures. Textures are
            // loaded on every draw, and a missing one keeps the previous texture.
            if (Rectangle.width < Screen.width / 8)
            {
                if (!Open && Resources.Load("Default/ComboBoxLite") != null)//если не открыта, то ставим нормальный фон
                    buttonMain.textureDefault = (Texture2D)Resources.Load("Default/ComboBoxLite");//нормальный фон закрытой - первый кадр
                if (Open && Resources.Load("Default/ComboBoxLiteOpen") != null)//если открыта, то ставим фон открытости
                    buttonMain.textureDefault = (Texture2D)Resources.Load("Default/ComboBoxLiteOpen");
            }
            else
            {
                if (!Open && Resources.Load("Default/ComboBox") != null)//если не открыта, то ставим нормальный фон
                    buttonMain.textureDefault = (Texture2D)Resources.Load("Default/ComboBox");
                if (Open && Resources.Load("Default/ComboBoxOpen") != null)//если открыта, то ставим фон открытости
                    buttonMain.textureDefault = (Texture2D)Resources.Load("Default/ComboBoxOpen");
            }

			Rect rect = Rectangle;//определяем наш прямоугольник нашего комбобокса. На нем мы будем основывать проверку открытия комбобокса
			if (Parent != null && Parent.GetType() == typeof(GUIContainer))//учитываем скролл родительского контейнера
				rect = new Rect(rect.x - ((GUIContainer)Parent).scrollHorizontal, rect.y - ((GUIContainer)Parent).scrollVertical, rect.width, rect.height);
			// This is the hit area for outside clicks: the box plus up to countItemDisplay rows. A
			// height of 30 gives 150 with 10 items and 90 with 2 items.
			rect.height*=(((countItemDisplay+1<buttonsLines.Count+1)?countItemDisplay+1:buttonsLines.Count+1));//ставим высоту = количеству видимых элементво + 1 (там слово какое-то умное чтоб не было след. номера), а если элементов меньше, то количеству элементов +1

			buttonMain.Rectangle = Rectangle;//устанавливаем фон комбобокса
			label.Rectangle = new Rect(Rectangle.x, Rectangle.y + Rectangle.height/10, Rectangle.width - Rectangle.height / 2f, Rectangle.height-Rectangle.height/10);//выставляем размер и позицию лейбла
			containerLine.Rectangle = new Rect(Rectangle.x, Rectangle.yMax, Rectangle.width, Rectangle.height * countItemDisplay-2f);
			int b = 0;
			foreach (var a in containerLine.childs)//вычисляем позицию каждого итема, в зависимости от нулевого
			{
				// Rows are re-placed in screen coordinates below the box on every draw, which
				// overrides the offset Add applied.
				a.Rectangle = new Rect(Rectangle.x, Rectangle.yMax + Rectangle.height * b-1, Rectangle.width-1, Rectangle.height);
				b++;
			}
			buttonMain.GUIDraw();//рисуем главную кнопку
			b = 0;
			label.GUIDraw();
			if (open)//если он открыт - смотрим этот пункт
				foreach (GUIButton l in buttonsLines)//перебираем все строки комбобокса
				{
					// b counts in buttonsLines order, which matches Items, so it is the index of
					// the clicked row. Returning true skips the outside-click check and the list
					// draw for this frame.
					if (l.Clicker)
					{//проверка была ли нажата кнопка
						Open = false;//закрываем комбобокс
						CurrentText = b;//устанавливаем значение от нажатой кнопки
						l.Clicker = false;//возвращаем кнопку в нормальное состояние
						return true;
					}
					b++;
				}
			// GUI y grows downward while Input.mousePosition y grows upward, so y is flipped
			// before the hit test.
			if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))//закрываем комбо при нажатии мыши за областью комбобокса
				if (!rect.Contains(new Vector2(Input.mousePosition.x,(Screen.height-Input.mousePosition.y)))&&Open)
					Open = false;
            if (Open)
            {
                containerLine.GUIDraw();
                // This is added on top of the wheel scroll the container applies itself while the
                // cursor is over it.
                containerLine.scrollVertical -= Input.GetAxis("Mouse ScrollWheel")*containerLine.scrollStep* 2.5f;
            }

			if (buttonMain.Clicker)
			{
				Open = !Open;
			}
			return false;
		}
		#endregion
	}
