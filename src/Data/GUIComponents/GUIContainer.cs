using System.Collections.Generic;
using UnityEngine;

	/// <summary>
	/// Child rectangles are stored in absolute coordinates; drawing shifts them by the scroll
	/// offset and then restores them.
	/// </summary>
	public class GUIContainer : GUIObject
	{
		#region Variables

		public List<GUIObject> childs = new List<GUIObject>();//это важное звено - контейнер строк. нет контейнеа - нету комбобокса  :'(
		bool border;//не знаю, зачем я его завел. скорей всего, потому что он для чего то был нужен, а может и нет.)))
		public float scrollHorizontal;//позиция скрола по х
		public float scrollVertical;//позиция скрола по у
		float tempScrollHorizontal;
		float tempScrollVertical;

		/// <summary>
		/// Шаг скрола по х и у
		/// </summary>
		public int scrollStep = 1;//шаг скрола, почти самая важная переменная. Если контейнер заскроллить, то неродные значения будут скакать с шагом = scrollStep

		#endregion

		#region Initialization

		public GUIContainer()
		{
			Rectangle = new Rect(0, 0, 150, 200);
		}
        public GUIContainer(Rect rect)
        {
            Rectangle = rect;//если мы создаем конетйнеры те классически:D
        }
		public GUIContainer(Rect rect, bool border)
		{
			this.border = border;
			Rectangle = rect;//аналогично, но с бордером
		}
		public GUIContainer(Rect rect, params GUIObject[] items)
		{
			Rectangle = rect;
			foreach (GUIObject item in items)
				Add(item);//соответственно. это добавление всего этого дела
		}
		public GUIContainer(Rect rect, bool border, params GUIObject[] items)
		{
			this.border = border;
			Rectangle = rect;
			foreach (GUIObject item in items)
				Add(item);//аналогично, но с бордером
		}

		#endregion

		#region Methods

		/// <summary>
		/// Duplicates are ignored. The child's rectangle is treated as relative to the container
		/// and converted to absolute by adding the container's position.
		/// </summary>
		public void Add(GUIObject obj)
		{
			if (!childs.Contains(obj))
			{//это если он не пренадлежит текущему поряжку и ему нужно принадлежать, то тогда мы меняем его парент, ну и голову тоже меняем, так как мы меняем и позицыю

				childs.Add(obj);

                obj.Parent = this;
				obj.Rectangle = new Rect(obj.Rectangle.x + Rectangle.x, obj.Rectangle.y + Rectangle.y, obj.Rectangle.width, obj.Rectangle.height);
			}
		}
		/// <summary>
		/// Descends only into children whose type is exactly GUIContainer or GUIComboBox;
		/// subclasses are added but not walked.
		/// </summary>
		public void AddExeption()
		{
			foreach (var a in childs)
			{//тут все просто - ставим в эксепшн
				if (a.GetType() == typeof(GUIContainer))
				{
					(a as GUIContainer).AddExeption();//в эксепшн
				}
				if (a.GetType() == typeof(GUIComboBox))
				{
					Controls.objectExeption.Add((a as GUIComboBox).buttonMain);//в эксепшн
					(a as GUIComboBox).containerLine.AddExeption();//в эксепшн
				}
				Controls.objectExeption.Add(a);//в эксепшн
			}
		}
		/// <summary>
		/// Reverses Add: the rectangle goes back to container-relative, and the child is handed to
		/// this container's parent.
		/// </summary>
		public void Remove(GUIObject obj)
		{
			if (childs.Contains(obj))
			{//если оно есть - убираем из нашего класса + всякие разно-полезости
				childs.Remove(obj);

				obj.Parent = Parent;

				obj.Rectangle = new Rect(obj.Rectangle.x - Rectangle.x, obj.Rectangle.y - Rectangle.y, obj.Rectangle.width, obj.Rectangle.height);
			}
		}
		/// <summary>
		/// чистим наш контейнер
		/// </summary>
		public void Clear()
		{
			// Removed children keep their Parent reference and their absolute rectangles.
			childs.Clear();//чистим лист и так как мы чистим лист, значит мы и GO тоже, потому что ссылки на них больше нет, а значит они некорректны для нашего класса, так что каюк им
		}

		public override bool GUIDraw()
		{
			if (Visible)
			{
				float xMax = 0, yMax = 0,xMin = 0 ,yMin = 0;
				if (border)
					GUI.Box(Rectangle, string.Empty);//проверка на бордер
				foreach (GUIObject g in childs)
				{
					if (xMax < g.Rectangle.xMax)
						xMax = g.Rectangle.xMax;
					if (yMax < g.Rectangle.yMax)
						yMax = g.Rectangle.yMax;

					if (xMin > g.Rectangle.x)
						xMin = g.Rectangle.x;
					if (yMin > g.Rectangle.y)
						yMin = g.Rectangle.y;
				}
				// Scroll is clamped to how far the content reaches past the right or bottom edge,
				// and reset to 0 when the content fits.
				if (xMax > Rectangle.xMax)
					scrollHorizontal = Mathf.Clamp(scrollHorizontal, 0, xMax-Rectangle.xMax);//чтоб значение не было больше размера данных
				else scrollHorizontal = 0;
				if (yMax > Rectangle.yMax)
					scrollVertical = Mathf.Clamp(scrollVertical, 0, yMax-Rectangle.yMax);
				else scrollVertical = 0;//иногда значения вычисляютс неккоректно. для того чтоб не было глюков, ставим такую хрень
				Rect rect;
				foreach (GUIObject g in childs)
				{
					rect = g.Rectangle;

					// The shift snaps down to a multiple of scrollStep: scrollVertical 75 with a
					// step of 30 moves the children up by 60.
					g.Rectangle = new Rect(g.Rectangle.x - (int)(scrollHorizontal/scrollStep)*scrollStep, g.Rectangle.y - (int)(scrollVertical/scrollStep)*scrollStep, g.Rectangle.width, g.Rectangle.height);

					if (Rectangle.Overlaps(g.Rectangle) && g.Visible)
						g.GUIDraw();
					g.Rectangle = rect;//возвращаем позицию назад, иначе строки будут все время двигаться
				}
				//скроллим это дело
				rect = Rectangle;
				if (Parent != null && Parent.GetType() == typeof(GUIContainer))//перепроверяем позицию нашего контейнера
					rect = new Rect(rect.x - ((GUIContainer)Parent).scrollHorizontal, rect.y - ((GUIContainer)Parent).scrollVertical, rect.width, rect.height);
				// Wheel scrolling is scaled by frame time, and the new value is only clamped on
				// the next draw.
				if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					scrollVertical -= Input.GetAxis("Mouse ScrollWheel")*Time.deltaTime*500;
				// Only a single touch scrolls; dragging the finger upward raises scrollVertical.
				if (Input.touchCount == 1 && rect.Contains(new Vector2(Input.GetTouch(0).position.x, Screen.height - Input.GetTouch(0).position.y)))
					scrollVertical +=Input.GetTouch(0).deltaPosition.y*3; //тут разницу позиции между прошлым положением пальца и текущем)) так как это каждый кадр проверяется, разница небольша, но плавная

			}
			return false;
		}

		#endregion
	}
