namespace EpicChessAI
{
	/// <summary>
	/// Клетка доски ИИ: x - строка (0 - последняя горизонталь черных), y - столбец
	/// </summary>
	public struct Point
	{
		public int x;
		public int y;

		public Point(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public int X
		{
			get { return x; }
		}

		public int Y
		{
			get { return y; }
		}
	}
}
