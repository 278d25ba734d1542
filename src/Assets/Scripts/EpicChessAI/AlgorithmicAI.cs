using System.Collections.Generic;

namespace EpicChessAI
{
	/// <summary>
	/// ИИ-противник: перебор с альфа-бета отсечением на уровень + 1 полуходов
	/// </summary>
	public class AlgorithmicAI
	{
		private const int Mate = 1000000;

		private ChessBoard board;
		private EBoardEvaluation evaluation;
		private char color;
		private int depth;

		/// <summary>
		/// ИИ играет за сторону, противоположную цвету player
		/// </summary>
		public AlgorithmicAI(ChessBoard.EPlayerColor player, EBoardEvaluation evaluation, int level)
		{
			this.evaluation = evaluation;
			color = ChessBoard.ColorChar(ChessBoard.Other(player));
			depth = level + 1;
			board = new ChessBoard(evaluation);
		}

		/// <summary>
		/// Установить доску в виде Data.ConvertBoard
		/// </summary>
		public void SetBoard(string[,] newBoard)
		{
			board = new ChessBoard(evaluation, newBoard);
		}

		/// <summary>
		/// Доска в виде Main.GetDataBoard
		/// </summary>
		public string GetBoard()
		{
			return board.ToString();
		}

		/// <summary>
		/// Сделать ход человека, найти и сделать свой ход; точки хода как у Main: (7 - столбец, строка)
		/// </summary>
		/// <returns>Свой ход: откуда и куда</returns>
		public Point[] Step(Point start, Point end)
		{
			board.Apply(new Move(7 - start.Y, 7 - start.X, 7 - end.Y, 7 - end.X));
			Move best = new Move();
			int bestScore = -Mate * 2;
			foreach (Move move in board.GetMoves(color, Castling))
			{
				ChessBoard next = board.Clone();
				next.Apply(move);
				int score = -Search(next, Enemy(color), depth - 1, -Mate * 2, -bestScore, 1);
				if (score > bestScore)
				{
					bestScore = score;
					best = move;
				}
			}
			if (bestScore > -Mate * 2)
				board.Apply(best);
			return new Point[] { ToPoint(best.From), ToPoint(best.To) };
		}

		/// <summary>
		/// Клетка доски (строка, столбец) в точке хода Main: X - столбец справа, Y - строка снизу
		/// </summary>
		private static Point ToPoint(Point cell)
		{
			return new Point(7 - cell.y, 7 - cell.x);
		}

		private bool Castling
		{
			get { return evaluation != EBoardEvaluation.Quest; }
		}

		private static char Enemy(char side)
		{
			return side == 'W' ? 'B' : 'W';
		}

		/// <summary>
		/// Оценка для стороны side; мат тем хуже, чем ближе (ply - полуходов от корня)
		/// </summary>
		private int Search(ChessBoard position, char side, int left, int alpha, int beta, int ply)
		{
			List<Move> moves = position.GetMoves(side, Castling);
			if (moves.Count == 0)
				return position.InCheck(side) ? -(Mate - ply) : 0;
			if (left <= 0)
				return position.Evaluate(side);
			foreach (Move move in moves)
			{
				ChessBoard next = position.Clone();
				next.Apply(move);
				int score = -Search(next, Enemy(side), left - 1, -beta, -alpha, ply + 1);
				if (score >= beta)
					return score;
				if (score > alpha)
					alpha = score;
			}
			return alpha;
		}
	}
}
