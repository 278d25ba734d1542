using System;
using System.Collections.Generic;
using System.Text;

namespace EpicChessAI
{
	/// <summary>
	/// Оценка позиции
	/// </summary>
	public enum EBoardEvaluation
	{
		/// <summary>Материал и мат</summary>
		Board,
		/// <summary>Материал по правилу Измены: взявшая фигура меняет цвет</summary>
		Izmena,
		/// <summary>Защита в задаче на мат: мат как можно позже</summary>
		Quest
	}

	/// <summary>
	/// Ход на доске ИИ: клетки - (строка, столбец) массива доски, как у Data.ConvertBoard
	/// </summary>
	public struct Move
	{
		public Point From;
		public Point To;

		public Move(int fromX, int fromY, int toX, int toY)
		{
			From = new Point(fromX, fromY);
			To = new Point(toX, toY);
		}
	}

	/// <summary>
	/// Доска ИИ: фигуры в виде "WR0" (цвет, тип, номер), как их пишет Data.ConvertBoard; правила хода как у Figure
	/// </summary>
	public class ChessBoard
	{
		public enum EPlayerColor
		{
			White,
			Black
		}

		private string[,] cells = new string[8, 8];
		private bool[,] moved = new bool[8, 8];
		// Столбец пешки, только что сделавшей двойной ход: её можно взять на проходе
		private int jump = -1;
		private EBoardEvaluation evaluation;

		private static readonly int[,] knightSteps = { { 1, 2 }, { 2, 1 }, { -1, 2 }, { -2, 1 }, { 1, -2 }, { 2, -1 }, { -1, -2 }, { -2, -1 } };
		private static readonly int[,] kingSteps = { { 1, 0 }, { -1, 0 }, { 0, 1 }, { 0, -1 }, { 1, 1 }, { 1, -1 }, { -1, 1 }, { -1, -1 } };

		/// <summary>
		/// Начальная расстановка классической игры, с номерами фигур как в Data.CreateFigure
		/// </summary>
		public ChessBoard(EBoardEvaluation evaluation)
		{
			this.evaluation = evaluation;
			string back = "RNBQKBNR";
			int[] numbers = { 0, 0, 0, 0, 0, 1, 1, 1 };
			for (int y = 0; y < 8; y++)
			{
				cells[0, y] = "B" + back[y] + numbers[y];
				cells[1, y] = "BP" + y;
				cells[6, y] = "WP" + y;
				cells[7, y] = "W" + back[y] + numbers[y];
			}
		}

		public ChessBoard(EBoardEvaluation evaluation, string[,] board)
		{
			this.evaluation = evaluation;
			for (int x = 0; x < 8; x++)
				for (int y = 0; y < 8; y++)
					cells[x, y] = board[x, y] == "..." ? null : board[x, y];
		}

		private ChessBoard(ChessBoard other)
		{
			evaluation = other.evaluation;
			cells = (string[,])other.cells.Clone();
			moved = (bool[,])other.moved.Clone();
			jump = other.jump;
		}

		public ChessBoard Clone()
		{
			return new ChessBoard(this);
		}

		public static char ColorChar(EPlayerColor color)
		{
			return color == EPlayerColor.White ? 'W' : 'B';
		}

		public static EPlayerColor Other(EPlayerColor color)
		{
			return color == EPlayerColor.White ? EPlayerColor.Black : EPlayerColor.White;
		}

		private static bool Inside(int x, int y)
		{
			return x >= 0 && x < 8 && y >= 0 && y < 8;
		}

		private bool Own(int x, int y, char color)
		{
			return cells[x, y] != null && cells[x, y][0] == color;
		}

		private static char Type(string figure)
		{
			return figure[1];
		}

		/// <summary>
		/// Направление хода пешки: белые идут к строке 0
		/// </summary>
		private static int Forward(char color)
		{
			return color == 'W' ? -1 : 1;
		}

		/// <summary>
		/// Бьет ли сторона color клетку (x, y); forPath - как Figure.Shah для пустых клеток рокировки: пешка "бьет" и клетку впереди
		/// </summary>
		public bool Attacked(int x, int y, char color, bool forPath)
		{
			int f = Forward(color);
			for (int d = -1; d <= 1; d += 2)
				if (Inside(x - f, y + d) && Own(x - f, y + d, color) && Type(cells[x - f, y + d]) == 'P')
					return true;
			if (forPath && Inside(x - f, y) && cells[x, y] == null && Own(x - f, y, color) && Type(cells[x - f, y]) == 'P')
				return true;
			for (int i = 0; i < 8; i++)
			{
				int kx = x + knightSteps[i, 0], ky = y + knightSteps[i, 1];
				if (Inside(kx, ky) && Own(kx, ky, color) && Type(cells[kx, ky]) == 'N')
					return true;
				kx = x + kingSteps[i, 0];
				ky = y + kingSteps[i, 1];
				if (Inside(kx, ky) && Own(kx, ky, color) && Type(cells[kx, ky]) == 'K')
					return true;
			}
			for (int i = 0; i < 8; i++)
			{
				int dx = kingSteps[i, 0], dy = kingSteps[i, 1];
				for (int sx = x + dx, sy = y + dy; Inside(sx, sy); sx += dx, sy += dy)
				{
					if (cells[sx, sy] == null)
						continue;
					char t = Type(cells[sx, sy]);
					if (cells[sx, sy][0] == color && (t == 'Q' || (dx == 0 || dy == 0 ? t == 'R' : t == 'B')))
						return true;
					break;
				}
			}
			return false;
		}

		public bool InCheck(char color)
		{
			for (int x = 0; x < 8; x++)
				for (int y = 0; y < 8; y++)
					if (cells[x, y] != null && cells[x, y][0] == color && Type(cells[x, y]) == 'K')
						return Attacked(x, y, color == 'W' ? 'B' : 'W', false);
			return false;
		}

		/// <summary>
		/// Ходы стороны color, которые примет Figure.Move; castling - разрешена ли рокировка в этом режиме
		/// </summary>
		public List<Move> GetMoves(char color, bool castling)
		{
			List<Move> moves = new List<Move>();
			for (int x = 0; x < 8; x++)
				for (int y = 0; y < 8; y++)
					if (Own(x, y, color))
						AddMoves(moves, x, y, color, castling);
			List<Move> legal = new List<Move>();
			foreach (Move move in moves)
			{
				// Как Figure.ResolutionHod: ход без последствий не оставляет короля под шахом
				ChessBoard test = Clone();
				test.cells[move.To.x, move.To.y] = test.cells[move.From.x, move.From.y];
				test.cells[move.From.x, move.From.y] = null;
				if (test.InCheck(color))
					continue;
				if (IsEnPassant(move))
				{
					test = Clone();
					test.Apply(move);
					if (test.InCheck(color))
						continue;
				}
				legal.Add(move);
			}
			// Сначала взятия: для отсечения
			legal.Sort((a, b) => Value(cells[b.To.x, b.To.y]).CompareTo(Value(cells[a.To.x, a.To.y])));
			return legal;
		}

		private void AddMoves(List<Move> moves, int x, int y, char color, bool castling)
		{
			switch (Type(cells[x, y]))
			{
				case 'P':
					int f = Forward(color);
					if (Inside(x + f, y) && cells[x + f, y] == null)
					{
						moves.Add(new Move(x, y, x + f, y));
						if (x == (color == 'W' ? 6 : 1) && cells[x + 2 * f, y] == null)
							moves.Add(new Move(x, y, x + 2 * f, y));
					}
					for (int d = -1; d <= 1; d += 2)
					{
						if (!Inside(x + f, y + d))
							continue;
						if (cells[x + f, y + d] != null && cells[x + f, y + d][0] != color)
							moves.Add(new Move(x, y, x + f, y + d));
						// Взятие на проходе, как в Figure.MovePawn: пешка рядом, только что сделавшая двойной ход
						if (cells[x + f, y + d] == null && x == (color == 'W' ? 3 : 4) && y + d == jump && cells[x, y + d] != null && cells[x, y + d][0] != color && Type(cells[x, y + d]) == 'P')
							moves.Add(new Move(x, y, x + f, y + d));
					}
					break;
				case 'N':
					for (int i = 0; i < 8; i++)
						AddStep(moves, x, y, x + knightSteps[i, 0], y + knightSteps[i, 1], color);
					break;
				case 'K':
					for (int i = 0; i < 8; i++)
						AddStep(moves, x, y, x + kingSteps[i, 0], y + kingSteps[i, 1], color);
					if (castling)
						AddCastling(moves, x, y, color);
					break;
				default:
					char t = Type(cells[x, y]);
					for (int i = 0; i < 8; i++)
					{
						int dx = kingSteps[i, 0], dy = kingSteps[i, 1];
						if (t == 'R' && dx != 0 && dy != 0 || t == 'B' && (dx == 0 || dy == 0))
							continue;
						for (int sx = x + dx, sy = y + dy; Inside(sx, sy); sx += dx, sy += dy)
						{
							if (Own(sx, sy, color))
								break;
							moves.Add(new Move(x, y, sx, sy));
							if (cells[sx, sy] != null)
								break;
						}
					}
					break;
			}
		}

		private void AddStep(List<Move> moves, int x, int y, int toX, int toY, char color)
		{
			if (Inside(toX, toY) && !Own(toX, toY, color))
				moves.Add(new Move(x, y, toX, toY));
		}

		/// <summary>
		/// Рокировка, как в Figure.Rokirovka: король и ладья не ходили, король не под шахом, путь пуст и не бит
		/// </summary>
		private void AddCastling(List<Move> moves, int x, int y, char color)
		{
			char enemy = color == 'W' ? 'B' : 'W';
			if (x != (color == 'W' ? 7 : 0) || y != 4 || moved[x, y] || Attacked(x, y, enemy, false))
				return;
			for (int side = 0; side < 2; side++)
			{
				int corner = side == 0 ? 7 : 0, from = side == 0 ? 5 : 1, to = side == 0 ? 6 : 3;
				if (!Own(x, corner, color) || Type(cells[x, corner]) != 'R' || moved[x, corner])
					continue;
				bool free = true;
				for (int c = from; c <= to; c++)
					free &= cells[x, c] == null && !Attacked(x, c, enemy, true);
				if (free)
					moves.Add(new Move(x, y, x, side == 0 ? 6 : 2));
			}
		}

		private bool IsEnPassant(Move move)
		{
			string figure = cells[move.From.x, move.From.y];
			return Type(figure) == 'P' && move.From.y != move.To.y && cells[move.To.x, move.To.y] == null;
		}

		/// <summary>
		/// Сделать ход, как Figure.Moving и то, что за ним: рокировка, взятие на проходе, измена, превращение в ферзя
		/// </summary>
		public void Apply(Move move)
		{
			string figure = cells[move.From.x, move.From.y];
			if (figure == null)
				return;
			char color = figure[0];
			bool attack = cells[move.To.x, move.To.y] != null;
			if (IsEnPassant(move))
				cells[move.From.x, move.To.y] = null;
			if (Type(figure) == 'K' && Math.Abs(move.To.y - move.From.y) == 2)
			{
				int corner = move.To.y == 6 ? 7 : 0;
				cells[move.From.x, move.To.y == 6 ? 5 : 3] = cells[move.From.x, corner];
				cells[move.From.x, corner] = null;
			}
			cells[move.To.x, move.To.y] = figure;
			cells[move.From.x, move.From.y] = null;
			moved[move.To.x, move.To.y] = true;
			moved[move.From.x, move.From.y] = false;
			jump = Type(figure) == 'P' && Math.Abs(move.To.x - move.From.x) == 2 ? move.To.y : -1;
			if (attack && evaluation == EBoardEvaluation.Izmena && Type(figure) != 'K')
			{
				// Figure.IzmenaFigure: фигура переходит к противнику и исчезает, если этим открыт шах своему королю
				figure = (color == 'W' ? 'B' : 'W') + figure.Substring(1);
				cells[move.To.x, move.To.y] = figure;
				if (InCheck(color))
					cells[move.To.x, move.To.y] = null;
			}
			if (figure != null && cells[move.To.x, move.To.y] == figure && Type(figure) == 'P' && move.To.x == (figure[0] == 'W' ? 0 : 7))
				cells[move.To.x, move.To.y] = figure[0] + "Q0";
		}

		private static int Value(string figure)
		{
			if (figure == null)
				return 0;
			switch (Type(figure))
			{
				case 'P': return 100;
				case 'N': return 320;
				case 'B': return 330;
				case 'R': return 500;
				case 'Q': return 900;
				case 'K': return 20000;
			}
			return 0;
		}

		/// <summary>
		/// Материал стороны color против противника, с небольшой прибавкой за центр
		/// </summary>
		public int Evaluate(char color)
		{
			int score = 0;
			for (int x = 0; x < 8; x++)
				for (int y = 0; y < 8; y++)
				{
					string figure = cells[x, y];
					if (figure == null)
						continue;
					int value = Value(figure);
					char t = Type(figure);
					if (t == 'P' || t == 'N' || t == 'B')
						value += (int)((3.5 - Math.Max(Math.Abs(x - 3.5), Math.Abs(y - 3.5))) * 5);
					score += figure[0] == color ? value : -value;
				}
			return score;
		}

		/// <summary>
		/// Доска в виде Main.GetDataBoard: восемь строк фигур
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (int x = 0; x < 8; x++)
			{
				for (int y = 0; y < 8; y++)
					sb.Append((cells[x, y] ?? "...") + " ");
				sb.AppendLine();
			}
			return sb.ToString();
		}
	}
}
