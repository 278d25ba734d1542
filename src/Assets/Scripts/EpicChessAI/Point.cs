namespace EpicChessAI
{
	/// <summary>
	/// Точка хода: x - столбец, считая справа (7 - столбец доски), y - строка, считая от белых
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
