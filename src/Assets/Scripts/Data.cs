/*
 * Holds the whole match state in static fields and builds, reads and changes it for every game
 * mode. A game starts through one of the CreateGame variants, which fill cells before figures, so
 * figure code always finds a board to stand on. The education step setter and ReadQuest parse text
 * files into the same string-token board that CreateBoard reads and ConvertBoard writes. Rule
 * checks (Shah, Mat, Pat, PawnEndCell), turn switching and undo read and change figures, cells,
 * history and hod in place. The rest builds message windows sized from the screen, looks up
 * localized text, plays sounds and swaps figure models loaded from asset bundles.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PhotonCommon;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Общие данные
/// </summary>
public static class Data
{
		#region Переменные
		/// <summary>
		/// История ходов
		/// </summary>
		public static List<HistoryStep> history;
		
		/// <summary>
		/// Ячейки подсветки для режима образования
		/// </summary>
		public static List<Cell> educationCellAllowedMove;
		
		/// <summary>
		/// Модели фигур
		/// </summary>
		public static Dictionary<string,UnityEngine.AssetBundle> assetBundle = new Dictionary<string,UnityEngine.AssetBundle>();
		
		/// <summary>
		/// Основные фигуры
		/// </summary>
		public static List<Figure> figures;
		
		/// <summary>
		/// Игровое поле
		/// </summary>
		public static Cell[,] cells;
		
		/// <summary>
		/// Размер игрового поля
		/// </summary>
		public const int sizePole = 8;
		
		/// <summary>
		/// Текущее состояние
		/// </summary>
		public static State state;
		
		/// <summary>
		/// Типа текущей игры
		/// </summary>
		public static TypeGame typeGame;
		
		/// <summary>
		/// Тип времени
		/// </summary>
		public static TypeTime typeTime;
		
		/// <summary>
		/// Текущее значение времени
		/// </summary>
		public static float timeValuePlayerWhite;
		
		/// <summary>
		/// Текущее значение времени
		/// </summary>
		public static float timeValuePlayerBlack;
		
		/// <summary>
		/// Текущее значение времени
		/// </summary>
		public static float timeValuePlayerRed;
		
		/// <summary>
		/// Текущее состяние паузы
		/// </summary>
		public static StatePause statePause;
		
		/// <summary>
		/// Выбранная фигура
		/// </summary>
		public static Figure selectFigure;
		
		/// <summary>
		/// Сторонняя выбранная фигура
		/// </summary>
		public static Figure tempSelectFigure;
		
		/// <summary>
		/// Сторонняя выбранная фигура для режима образоания
		/// </summary>
		public static Figure educationFigureAllowedSelect;
		
		/// <summary>
		/// Ход
		/// </summary>
		public static ColorPlayer hod;
		
		/// <summary>
		/// Информация о шаге который необходимо отправить после выбора фигуры для хода пешки
		/// </summary>
		public static HistoryStep waitStep;
		
		/// <summary>
		/// Шаги игроков на клиенте
		/// </summary>
		public static string historyWhite;
		
		/// <summary>
		/// Шаг черного
		/// </summary>
		public static string historyBlack;
		
		/// <summary>
		/// Количество уничтоженных фигур белыми
		/// </summary>
		public static string kolFigureDestWhite;
		
		/// <summary>
		/// Количество уничтоженных фигур черными
		/// </summary>
		public static string kolFigureDestBlack;
		
		/// <summary>
		/// Доска для обучения
		/// </summary>
		public static string[,] educationStepCompliteBoard;
		
		/// <summary>
		/// Доска квеста
		/// </summary>
		public static string[] boardQuest;
		
		/// <summary>
		/// Название файла образнования
		/// </summary>
		public static string fileEducationName;
		
		/// <summary>
		/// Текущий шаг и общее количество
		/// </summary>
		public static int stepGame = 0, maxStepQuest;
		
		/// <summary>
		/// Описание шага
		/// </summary>
		public static string stepSpecification;
		
		/// <summary>
		/// Состояние шаху
		/// </summary>
		public static bool shah;
		
		/// <summary>
		/// Состяние мату
		/// </summary>
		public static bool mat;
		
		/// <summary>
		/// Состяние пату
		/// </summary>
		public static bool pat;
		
		/// <summary>
		/// Под ударом
		/// </summary>
		public static bool checkAttack;
		
		/// <summary>
		/// Параметы игры
		/// </summary>
		public static bool networking, AIEnabled, offline;
		
		/// <summary>
		/// Выполнятеся ли шаг образования
		/// </summary>
		public static bool educationStepComplite = false;
		
		/// <summary>
		/// Существует ли сладующий и прошлоий шаг образования
		/// </summary>
		public static bool educationExistNextStep = false, educationExistBackStep = false;
		
		/// <summary>
		/// Ход AI
		/// </summary>
		public static bool moveAI;
		
		/// <summary>
		/// Уровень ИИ
		/// </summary>
		public static int lvlAI = 0;
		
		public static bool showProfile;
		#endregion
		
		#region Массивы
		
		/// <summary>
		/// Текст на разных языках
		/// </summary>
		private static string[] textLanguage;
		#endregion

		#region Образование
		/// <summary>
		/// Шаг образования
		/// </summary>
		private static int stepEducation;
		/// <summary>
		/// First character of the line that follows the figure line in an education step, filled by
		/// the StepEducation setter; that line must not be empty, since its index 0 is read.
		/// </summary>
		public static char educationAllowedSelect;
		
		/// <summary>
		/// Текущий шаг образной игры
		/// </summary>
		public static int StepEducation
		{
				get
				{
						return stepEducation;
				}
				// The setter does all the work: it rereads the education file named by
				// fileEducationName and rebuilds the board for the chosen step, so
				// fileEducationName and cells must be ready before any assignment.
				set
				{
						// Stored first because the counting loop below compares against the
						// getter, which reads this field.
						stepEducation = value;
						//Сбросить значения образования
						educationStepCompliteBoard = null;
						// Both flags start true and are cleared below: back on the first step,
						// next when the file ends before another "***".
						educationExistNextStep = true;
						educationExistBackStep = true;
						//Открыть файл
						string[] steps = File.ReadAllLines(fileEducationName, Encoding.UTF8);
						//Подсчитаем шаг образования
						int step = 0;
						// i walks the file lines; step counts the "***" separators passed so far.
						int i = 0;
						
						while (step != StepEducation)
						{
								if (steps[i] == "***")
								{
										step++;
								}
								i++;
								// Asking for a step past the last separator stores one less than
								// the requested value and returns without touching the board or
								// figures, leaving both flags true and the completion board null.
								if (i >= steps.Length)
								{
										stepEducation--;
										return;
								}
						}
						// On the first step there is nothing to go back to.
						if (step == 1)
						{
								educationExistBackStep = false;
						}
						//Создание доски образования
						string[,] boardEducation = new string[8, 8];
						// The next eight lines are the start position, eight space-separated
						// tokens per line; token j of line l goes to row l - i. Each line is split
						// again for every token, and a line with fewer than eight tokens throws.
						for (int l = i; l < i + 8; l++)
						{
								for (int j = 0; j < 8; j++)
								{
										boardEducation [l - i, j] = steps [l].Split(' ') [j];
								}
						}
						//Удалить все фигуры
						if (figures != null)
						{
								// Empties the list by always deleting its first entry, which only
								// ends because DeleteFigure takes the figure out of figures.
								while (figures.Count > 0)
								{
										figures [0].DeleteFigure();
								}
						}
						// Cell links are cleared separately so no cell still points at a deleted
						// figure when CreateBoard places the new ones.
						foreach (Cell t in cells)
						{
								t.figure = null;
						}
						// CreateBoard flips rows, so the first board line of the step lands on row
						// 7 of cells.
						CreateBoard(boardEducation);
						//Образовательные ячейки
						i += 8;
						Debug.Log(steps [i]);
						// An empty line right after the start board means a target board in the
						// same token form follows.
						if (steps[i] == string.Empty)
						{
								i++;
								//Создание доски выполнения
								educationStepCompliteBoard = new string[8, 8];
								for (int l = i; l < i + 8; l++)
								{
										for (int j = 0; j < 8; j++)
										{
												educationStepCompliteBoard [l - i, j] = steps [l].Split(' ') [j];
										}
								}
								// Skips the target board so i points at the figure line.
								i += 8;
						}
						//Образовательная фигура
						if (steps[i] != "-")
						{
								// The figure line is "-" or "a;b", where the second field is the
								// row and the first the column, so "3;1" selects cells[1,3]; that
								// cell must hold a figure, and its color becomes the side to move.
								// With "-" the previous selection and turn are kept.
								string[] cell;
								cell = steps [i].Split(';');
								educationFigureAllowedSelect = cells [int.Parse(cell [1]), int.Parse(cell [0])].figure;
								hod = educationFigureAllowedSelect.Color;
						}
						// The following line supplies only its first character, kept in
						// educationAllowedSelect.
						i++;
						//Разрешаемая точка для хода ПКМ
						educationAllowedSelect = steps [i] [0];
						//Образовательные фигуры
						i++;
						// Comma-separated "column;row" pairs listing the cells to highlight, e.g.
						// "4;3,4;4" gives cells[3,4] and cells[4,4]. A new list is made only for a
						// non-"-" line, so "-" leaves the previous list in place.
						if (steps[i] != "-")
						{
								educationCellAllowedMove = new List<Cell>();
								string[] cell;
								foreach (string CellPoint in steps[i].Split(','))
								{
										cell = CellPoint.Split(';');
										educationCellAllowedMove.Add(cells [int.Parse(cell [1]), int.Parse(cell [0])]);
								}
						}
						//Шаг
						i++;
						// The remaining lines up to the next "***" form the step text, each
						// followed by a newline; reaching the end of the file instead marks this
						// step as the last one.
						stepSpecification = string.Empty;
						while (steps [i] != "***")
						{
								stepSpecification += steps [i] + "\n";
								i++;
								// i is advanced before the bound check, so the file's final line
								// is included in the text before the loop stops.
								if (i >= steps.Length)
								{
										educationExistNextStep = false;
										break;
								}
						}
				}
		}
		#endregion
		
		#region Действия с игровыми компонентами - создание и загрузка
		/// <summary>
		/// Создание игрового поля и фигур
		/// </summary>
		public static void CreateGame(TypeGame type)
		{
				// Every new game starts with an empty move history, which ReturnStep, GetHistory
				// and GetKolFigureDistroy read.
				history = new List<HistoryStep>();
				//Создание поля
				if (type == TypeGame.Triple)
				{
						// Triple uses a 12×12 array; every other mode uses 8×8.
						cells = new Cell[12, 12];
				} else
				{
						cells = new Cell[8, 8];
				}
				// Standard modes get a full 8×8 grid of plain cells; Chapaev passes true to the
				// Cell constructor, and Triple creates only cells whose scene object exists.
				if (type != TypeGame.Chapaev && type != TypeGame.Triple)
				{
						for (int i = 0; i < 8; i++)
						{
								for (int j = 0; j < 8; j++)
								{
										cells [i, j] = new Cell(new Point(i, j));
								}
						}
				}
				if (type == TypeGame.Chapaev)
				{
						for (int i = 0; i < 8; i++)
						{
								for (int j = 0; j < 8; j++)
								{
										cells [i, j] = new Cell(new Point(i, j), true);
								}
						}
				}
				if (type == TypeGame.Triple)
				{
						for (int i = 0; i < 12; i++)
						{
								for (int j = 0; j < 12; j++)
								{
										// Looks up scene objects named "Cell i; j"; where none
										// exists the array slot stays null, which is why GetCell
										// and CellEmpty test cells for null.
										if (GameObject.Find("Cell " + i + "; " + j) != null)
										{
												cells [i, j] = new Cell(new Point(i, j), "Cell " + i + "; " + j);
										}
								}
						}
				}
				// Stored before figures are created so later checks and message windows see the
				// new mode.
				typeGame = type;
				//Создание фигур
				figures = new List<Figure>();
				CreateFigure(typeGame);
				//Установка значений
				state = State.Game;
		}
		
		/// <summary>
		/// Создание игры для сетевой игры
		/// </summary>
		public static void CreateGameNetwork(Dictionary<byte,object> Parameters)
		{
				// Network games are always 8×8 and built from the room parameters sent by the
				// server.
				history = new List<HistoryStep>();
				//Создание поля
				cells = new Cell[8, 8];
				for (int i = 0; i < 8; i++)
				{
						for (int j = 0; j < 8; j++)
						{
								cells [i, j] = new Cell(new Point(i, j));
						}
				}
				//Определение параметров игры
				typeGame = (TypeGame)(int)Parameters [(byte)ParameterCode.TypeGame];
				typeTime = PhotonServer.Instance.room.TypeTime;
				// Both players start with the same clock value taken from the room.
				timeValuePlayerWhite = PhotonServer.Instance.room.TimeValue;
				timeValuePlayerBlack = timeValuePlayerWhite;
				//Создание фигур
				figures = new List<Figure>();
				// Figures come from the byte board in Parameters, decoded by CreateFigureNetwork.
				CreateFigureNetwork(Parameters);
				//Установка значений
				state = State.Game;
				// The side to move is also taken from the parameters, unboxed through int like the
				// game type.
				hod = (ColorPlayer)(int)Parameters [(byte)ParameterCode.CurrentColor];
		}
		
		/// <summary>
		/// Создать игру для квеста или образования
		/// </summary>
		/// <param name="quest">Quest.</param>
		public static void CreateGame(string[,] quest)
		{
				// Used for quests and education; the mode must already be in typeGame (ReadQuest
				// sets Quest) because this method only reads it.
				history = new List<HistoryStep>();
				//Создание поля
				cells = new Cell[8, 8];
				for (int i = 0; i < 8; i++)
				{
						for (int j = 0; j < 8; j++)
						{
								cells [i, j] = new Cell(new Point(i, j));
						}
				}
				figures = new List<Figure>();
				// For Quest the given board is placed; for any other mode the argument is ignored
				// and assigning StepEducation = 1 loads the first education step from
				// fileEducationName.
				if (typeGame == TypeGame.Quest)
				{
						//Создание фигур
						CreateBoard(quest);
				} else
				{
						//Если образование
						StepEducation = 1;
				}
				//Установка значений
				state = State.Game;
		}
		
		
		/// <summary>
		/// Создание фигур
		/// </summary>
		/// <param name="type">Type.</param>
		private static void CreateFigure(TypeGame type)
		{
				#region Базовое расположение
				// Classic layout: white on rows 0 and 1, black on rows 7 and 6, column order rook,
				// knight, bishop, queen, king, bishop, knight, rook. Chapaev, Quest and Triple
				// skip this block, and Quest gets no figures from this method at all.
				if (type != TypeGame.Chapaev && type != TypeGame.Quest && type != TypeGame.Triple)
				{
						// Izmena drops the white rooks, knights, bishops and queen but keeps the
						// white king and pawns and the full black set.
						if (type != TypeGame.Izmena)
						{
								//Расположение Белых
								figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.White, cells[0, 0], 0));
								// The last argument tells apart pieces of the same type and color:
								// 0 and 1 for the pairs, 0 to 7 for pawns; GetFigureNumber and
								// ConvertBoard later read it back.
								figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.White, cells[0, 7], 1));
								figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.White, cells[0, 1], 0));	
								figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.White, cells[0, 6], 1));
								figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.White, cells[0, 2], 0));	
								figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.White, cells[0, 5], 1));
								figures.Add(new Figure(TypeFigur.Queen, ColorPlayer.White, cells[0, 3], 0));
						}
						figures.Add(new Figure(TypeFigur.King, ColorPlayer.White, cells[0, 4], 0));
						//Расположение Черных
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.Black, cells[7, 0], 0));
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.Black, cells[7, 7], 1));
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.Black, cells[7, 1], 0));	
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.Black, cells[7, 6], 1));
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.Black, cells[7, 2], 0));	
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.Black, cells[7, 5], 1));
						figures.Add(new Figure(TypeFigur.Queen, ColorPlayer.Black, cells[7, 3], 0));
						figures.Add(new Figure(TypeFigur.King, ColorPlayer.Black, cells[7, 4], 0));
						//Создание пешек
						for (int i = 0; i < 8; i++)
						{
								figures.Add(new Figure(TypeFigur.Pawn, ColorPlayer.White, cells[1, i], i));
						}
						for (int i = 0; i < 8; i++)
						{
								figures.Add(new Figure(TypeFigur.Pawn, ColorPlayer.Black, cells[6, i], i));
						}
				}
				#endregion
				#region Расположение для шашек
				if (type == TypeGame.Chapaev)
				{
						// Chapaev loads its own scene prefab and builds figures from points rather
						// than board cells; these figures are also left out of the final Update
						// pass.
						GameObject.Instantiate(Resources.Load("Prefabs/Chapaev/ChapaevWorld"));
						//Расположение Белых
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.White, new Point(0, 0)));
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.White, new Point(0, 7)));
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.White, new Point(0, 1)));	
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.White, new Point(0, 6)));
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.White, new Point(0, 2)));	
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.White, new Point(0, 5)));
						figures.Add(new Figure(TypeFigur.Queen, ColorPlayer.White, new Point(0, 3)));
						figures.Add(new Figure(TypeFigur.King, ColorPlayer.White, new Point(0, 4)));
						//Расположение Черных
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.Black, new Point(7, 0)));
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.Black, new Point(7, 7)));
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.Black,new Point(7, 1)));	
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.Black, new Point(7, 6)));
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.Black, new Point(7, 2)));	
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.Black, new Point(7, 5)));
						figures.Add(new Figure(TypeFigur.Queen, ColorPlayer.Black, new Point(7, 3)));
						figures.Add(new Figure(TypeFigur.King, ColorPlayer.Black, new Point(7, 4)));
						//Создание пешек
						for (int i = 0; i < 8; i++)
						{
								figures.Add(new Figure(TypeFigur.Pawn, ColorPlayer.White, new Point(1, i)));
						}
						for (int i = 0; i < 8; i++)
						{
								figures.Add(new Figure(TypeFigur.Pawn, ColorPlayer.Black, new Point(6, i)));
						}
				}
				if (type == TypeGame.Triple)
				{
						//Расположение Белых
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.White, cells[0, 0], 0));
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.White, cells[7, 0], 1));
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.White, cells[1, 0], 0));	
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.White, cells[6, 0], 1));
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.White, cells[2, 0], 0));	
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.White, cells[5, 0], 1));
						figures.Add(new Figure(TypeFigur.Queen, ColorPlayer.White, cells[3, 0], 0));
						figures.Add(new Figure(TypeFigur.King, ColorPlayer.White, cells[4, 0], 0));
						//Расположение Черных
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.Black, cells[7, 7], 0));
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.Black, cells[11, 7], 1));
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.Black, cells[6, 7], 0));	
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.Black, cells[10, 7], 1));
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.Black, cells[5, 7], 0));	
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.Black, cells[9, 7], 1));
						figures.Add(new Figure(TypeFigur.Queen, ColorPlayer.Black, cells[4, 7], 0));
						figures.Add(new Figure(TypeFigur.King, ColorPlayer.Black, cells[8, 7], 0));
						//Расположение Красных
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.Red, cells[0, 11], 0));
						figures.Add(new Figure(TypeFigur.Rook, ColorPlayer.Red, cells[11, 11], 1));
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.Red, cells[1, 11], 0));	
						figures.Add(new Figure(TypeFigur.Knight, ColorPlayer.Red, cells[10, 11], 1));
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.Red, cells[2, 11], 0));	
						figures.Add(new Figure(TypeFigur.Bishop, ColorPlayer.Red, cells[9, 11], 1));
						figures.Add(new Figure(TypeFigur.Queen, ColorPlayer.Red, cells[8, 11], 0));
						// Red's king is at x 3 and its queen at x 8, the reverse of the white
						// order.
						figures.Add(new Figure(TypeFigur.King, ColorPlayer.Red, cells[3, 11], 0));
						//Создание пешек
						for (int i = 0; i < 8; i++)
						{
								figures.Add(new Figure(TypeFigur.Pawn, ColorPlayer.White, cells[i, 1], i));
						}
						for (int i = 0; i < 8; i++)
						{
								figures.Add(new Figure(TypeFigur.Pawn, ColorPlayer.Black, cells[i + 4, 6], i));
						}
						for (int i = 0; i < 8; i++)
						{
								// Red pawns skip the four middle columns: i 0 to 3 map to x 0 to 3
								// and i 4 to 7 to x 8 to 11.
								figures.Add(new Figure(TypeFigur.Pawn, ColorPlayer.Red, cells[i < 4 ? i : i + 4, 10], i));
						}
				}
				#endregion

				// Update places each model on its cell; Chapaev figures skip it.
				if (type != TypeGame.Chapaev)
				{
						//Позиционирование фигур на доске
						foreach (Figure item in figures)
						{
								item.Update();
						}
				}
		}
		
		/// <summary>
		/// Создание фигур для сети
		/// </summary>
		/// <param name="Parameters">Parameters.</param>
		private static void CreateFigureNetwork(Dictionary<byte,object> Parameters)
		{
				// 64 bytes in row-major order: byte i belongs to cells[i / 8, i % 8], so index 10
				// is row 1, column 2.
				byte[] pole = (byte[])Parameters [(byte)ParameterCode.Board];
				
				for (int i = 0; i < 8 * 8; i++)
				{
						// 0 means empty; values above 6 are black, and the type is value % 6: 1
						// pawn, 2 rook, 3 knight, 4 bishop, 5 queen, 0 king. For example 8 is
						// black (8 > 6) and 8 % 6 = 2, a black rook; 6 is a white king. This is
						// the inverse of GetBoard, and the figures are created without a number
						// argument.
						if (pole[i] != 0)
						{
								TypeFigur type = TypeFigur.Pawn;
								ColorPlayer color = ColorPlayer.White;
								
								if (pole[i] > 6)
								{
										color = ColorPlayer.Black;
								}
								if (pole[i] % 6 == 1)
								{
										type = TypeFigur.Pawn;
								} else if (pole[i] % 6 == 2)
								{
										type = TypeFigur.Rook;
								} else if (pole[i] % 6 == 3)
								{
										type = TypeFigur.Knight;
								} else if (pole[i] % 6 == 4)
								{
										type = TypeFigur.Bishop;
								} else if (pole[i] % 6 == 5)
								{
										type = TypeFigur.Queen;
								} else if (pole[i] % 6 == 0)
								{
										type = TypeFigur.King;
								}
								//Создание фигуры
								figures.Add(new Figure(type, color, cells [i / 8, i % 8]));
						}
				}
				//Позиционирование фигур на доске
				foreach (Figure item in figures)
				{
						item.Update();
				}
		}
		
		/// <summary>
		/// Создание доски
		/// </summary>
		/// <param name="steps">Steps.</param>
		public static void CreateBoard(string[,] steps)
		{
				// Reads 8×8 tokens like "WR0": color char ('W' white, any other black), type
				// letter (R, N, B, Q, K, P) and one digit for the number; "..." is an empty
				// square. Row i goes to cells[7 - i, j], so the first text row is row 7: "BQ0" at
				// [0, 3] makes black queen 0 on cells[7, 3].
				for (int i = 0; i < 8; i++)
				{
						for (int j = 0; j < 8; j++)
						{
								//Проверка на null
								if (steps [i, j] == "...")
								{
										continue;
								}
								//Создание фигуры 
								TypeFigur type = TypeFigur.Pawn;
								ColorPlayer color;
								// An unlisted type letter leaves the Pawn default.
								switch (steps[i, j][1])
								{
										case 'R':
												type = TypeFigur.Rook;
												break;
										case 'N':
												type = TypeFigur.Knight;
												break;
										case 'B':
												type = TypeFigur.Bishop;
												break;
										case 'Q':
												type = TypeFigur.Queen;
												break;
										case 'K':
												type = TypeFigur.King;
												break;
										case 'P':
												type = TypeFigur.Pawn;
												break;
								}
								color = steps [i, j] [0] == 'W' ? ColorPlayer.White : ColorPlayer.Black;
								// Only the third character is parsed, so numbers are single
								// digits; each figure is placed with Update before it joins the
								// list.
								Figure figure = new Figure(type, color, cells [7 - i, j], int.Parse(steps [i, j] [2].ToString()));
								figure.Update();
								figures.Add(figure);
						}
				}
		}
		
		/// <summary>
		/// Конвертация доски в массив
		/// </summary>
		/// <returns>The board.</returns>
		public static string[,] ConvertBoard()
		{
				// Inverse of CreateBoard over the 8×8 grid: cells[i, j] is written to board[7 - i,
				// j], empty cells as "...". Red becomes 'R', which CreateBoard would read back as
				// black.
				string[,] board = new string[8, 8];
				for (int i = 0; i < 8; i++)
				{
						for (int j = 0; j < 8; j++)
						{
								Cell cell = Data.cells [i, j];
								if (cell.figure == null)
								{
										board [7 - i, j] = "...";
								} else
								{
										char type = 'P', color = 'W';
										//Тип
										switch (cell.figure.Type)
										{
												case TypeFigur.Rook:
														type = 'R';
														break;
												case TypeFigur.Knight:
														type = 'N';
														break;
												case TypeFigur.Bishop:
														type = 'B';
														break;
												case TypeFigur.Queen:
														type = 'Q';
														break;
												case TypeFigur.King:
														type = 'K';
														break;
												case TypeFigur.Pawn:
														type = 'P';
														break;
										}
										//Цвет
										switch (cell.figure.Color)
										{
												case ColorPlayer.White:
														color = 'W';
														break;
												case ColorPlayer.Black:
														color = 'B';
														break;
												case ColorPlayer.Red:
														color = 'R';
														break;
										}
										// string.Empty between the chars makes this string
										// concatenation; char + char alone would add the character
										// codes as numbers. A white knight number 1 gives "WN1".
										board [7 - i, j] = color + string.Empty + type + string.Empty + cell.figure.Number;
								}
						
						}
				}
				return board;
		}

		/// <summary>
		/// Прочитать квест
		/// </summary>
		/// <returns>Описание квеста.</returns>
		public static string ReadQuest()
		{
				//Чтение файла 
				int position = PlayerPrefs.GetInt("NextQuest");
		
				// The file comes from PlayerPrefs "FileQuestName" and the block start from
				// "NextQuest". Relative to that start: +1 to +8 board rows, +9 difficulty, +10
				// time per move, +11 number of moves, +12 whether AI plays, +13 onward the
				// description up to "***".
				string[] FileWithQuest = File.ReadAllLines(PlayerPrefs.GetString("FileQuestName"));
				// This local stepSpecification hides the static field, so the static one is not
				// changed; the text is returned instead.
				string difficulty, timeStep, allowedAI, stepSpecification;
				//Получение доски
				boardQuest = new string[8];
				for (int i = 0; i < 8; i++)
				{
						boardQuest [i] = FileWithQuest [position + i + 1];
				}
				difficulty = FileWithQuest [position + 9];
				timeStep = FileWithQuest [position + 10];
				allowedAI = FileWithQuest [position + 12];
		
				//Чтение описания
				stepSpecification = string.Empty;
				int descriptionLines = 0;
				// Stops at "***" or at the end of the file.
				while (position + 13 + descriptionLines < FileWithQuest.Length && FileWithQuest [position + 13 + descriptionLines] != "***")
				{
						stepSpecification += FileWithQuest [position + 13 + descriptionLines] + "\n";
						descriptionLines++;
				}

				//Определение сдедующего шага квеста
				if (position + 14 + descriptionLines >= FileWithQuest.Length)
				{
						PlayerPrefs.SetInt("NextQuest", -1);
				} else
				{
						PlayerPrefs.SetInt("NextQuest", position + 14 + descriptionLines);
				}
				PlayerPrefs.SetString("Difficulty", difficulty);
				PlayerPrefs.SetInt("Time to step", int.Parse(timeStep));
				// The move count is doubled into the unit of stepGame, which SwitchHod raises once
				// per turn, so 2 in the file gives 4. int.Parse throws on non-numeric text, as it
				// does for the time value above.
				maxStepQuest = int.Parse(FileWithQuest [position + 11]) * 2;
				typeGame = TypeGame.Quest;
				// bool.Parse accepts "True" or "False" in any letter case and throws on anything
				// else.
				AIEnabled = bool.Parse(allowedAI);
				networking = false;
				return stepSpecification;
		}

		/// <summary>
		/// Проверка клетки что она пуста
		/// </summary>
		/// <returns><c>true</c>, если клетка пуста, <c>false</c> otherwise.</returns>
		/// <param name="position">Position.</param>
		public static bool CellEmpty(Point position)
		{
				//Не выходит ли координаты за пределы
				if (position.x < 0 || position.y < 0 || cells [position.x, position.y] == null)
				{
						// Negative coordinates and slots with no cell, as on the Triple grid,
						// count as not empty; coordinates at or past the array size are not tested
						// here, so callers must keep them in range.
						return false;
				}
				return cells [position.x, position.y].figure == null;
		}

		/// <summary>
		/// Проверка клетки чтобы фигура была своего цвета
		/// </summary>
		/// <returns><c>true</c>, если на клетке фигура цвета color, <c>false</c> otherwise.</returns>
		/// <param name="position">Position.</param>
		public static bool CellOwn(Point position, ColorPlayer color)
		{
			// True only when a figure of color stands on the cell; an empty cell gives false.
			if (CellEmpty(position))
			{
				return false;
			} else
			{
				if (cells [position.x, position.y].figure != null)
				{
					return cells [position.x, position.y].figure.Color == color;
				} else
				{
					return false;
				}
			}
		}


		/// <summary>
		/// Проверка находится ли король под ударом
		/// </summary>
		/// <param name="color">Color.</param>
		/// <returns>
		/// 	<c>true</c>, если король потенциально может попасть под удар, <c>false</c> otherwise.
		/// </returns>
		public static bool Shah(ColorPlayer color)
		{
			// True as soon as any figure of another color can reach the king's cell through Move
			// with its second argument true; with no king of that color the result is false. In
			// Triple both other colors are tested, and GetKing is scanned again for every figure.
			foreach (Figure item in figures)
			{
					if (item.Color != color && GetKing(color) != null)
					{
							if (item.Move(GetKing(color).Cell, true))
							{
									return true;
							}
					}
			}
				return false;
		}
		
		/// <summary>
		/// Проверка на то что собственные фигуры имеют разрешающий ход
		/// </summary>
		/// <returns>
		/// 	<c>true</c> мат, если собственные фигуры потенциально не могут сорвать угрозу удара , <c>false</c> otherwise.
		/// </returns>
		public static bool Mat(ColorPlayer color)
		{
				// True when no figure of color has a cell from GetResolutionCell. It does not test
				// check itself, so it is also true in stalemate; Pat separates the two.
				foreach (Figure item in figures)
				{
						if (item.Color == color && item.GetResolutionCell().Count > 0)
						{
								return false;
						}
				}
				return true;
		}
		
		/// <summary>
		/// Проверка пата
		/// </summary>
		/// <param name="color">Color.</param>
		/// <returns><c>true</c> pat, <c>false</c> otherwise.</returns>
		public static bool Pat(ColorPlayer color)
		{
				// Stalemate: not in check and no allowed move.
				return !Shah(color) && Mat(color);
		}
		
		/// <summary>
		/// Проверка выполнения шага образования
		/// </summary>
		public static void CheckCompliteEducation()
		{
				// With no target board, any position counts as done.
				if (educationStepCompliteBoard == null)
				{
						educationStepComplite = true;
						return;
				}
				bool flag = false;
				// Compares all 64 tokens with the live board and stops at the first mismatch;
				// setting i to 8 before break also ends the outer loop. ConvertBoard is rebuilt
				// for every compared cell.
				for (int i = 0; i < 8; i++)
				{
						for (int j = 0; j < 8; j++)
						{
								if (educationStepCompliteBoard [i, j] == Data.ConvertBoard() [i, j])
								{
										flag = true;
								} else
								{
										flag = false;
										i = 8;
										break;
								}
						}
				}
				educationStepComplite = flag;
		}
		
		/// <summary>
		/// Под ударом
		/// </summary>
		/// <returns><c>true</c> if check attack the specified color; otherwise, <c>false</c>.</returns>
		/// <param name="color">Color.</param>
		public static bool CheckAttack(ColorPlayer color)
		{
				// True if any figure of color can Move, called with one argument, onto the cell of
				// any figure of another color; the nested loops make up to n² calls.
				foreach (Figure item in figures)
				{
						if (item.Color == color)
						{
								foreach (Figure figure in figures)
								{
										if (figure.Color != item.Color)
										{
												if (item.Move(figure.Cell))
												{
														return true;
												}
										}
								}
						}
						
				}
				return false;
		}
		#endregion
		
		#region Анимация и поворот фигуры
		/// <summary>
		/// Начать проигрывание анимации
		/// </summary>
		/// <param name="figure">Figure.</param>
		/// <param name="nameAnimation">Name animation.</param>
		public static void StartAnimationFigure(Figure figure, string nameAnimation)
		{
				// Nothing happens when the model has no Animation component; otherwise the clip is
				// cross-faded in and the figure's animation timer restarts at 0.
				if (figure.Obj.animation != null)
				{
						figure.Obj.animation.CrossFade(nameAnimation);
						figure.TimeAnimation = 0;
				}
		}
		
		/// <summary>
		/// Начать проигрывание анимации
		/// </summary>
		/// <param name="figure">Figure.</param>
		/// <param name="nameAnimation">Name animation.</param>
		/// <param name="fadeLength">Fade length.</param>
		public static void StartAnimationFigure(Figure figure, string nameAnimation, float fadeLength)
		{
				if (figure.Obj.animation != null)
				{
						// Same as above with an explicit fade length.
						figure.Obj.animation.CrossFade(nameAnimation, fadeLength);
						figure.TimeAnimation = 0;
				}
		}
		
		/// <summary>
		/// Начать проигрывание анимации
		/// </summary>
		/// <param name="figure">Figure.</param>
		/// <param name="nameAnimation">Name animation.</param>
		/// <param name="state">State.</param>
		public static void StartAnimationFigure(Figure figure, string nameAnimation, State state)
		{
				if (figure.Obj.animation != null)
				{
						// Data.state changes only when the animation starts; without an Animation
						// component it stays as it was.
						figure.Obj.animation.CrossFade(nameAnimation);
						figure.TimeAnimation = 0;
						Data.state = state;
				}
		}
		
		/// <summary>
		/// Получить имя анимации
		/// </summary>
		/// <param name="figure">Figure.</param>
		/// <param name="typeAnim">Type animation.</param>
		public static string GetNameAnimation(Figure figure, TypeAnimation typeAnim)
		{
				// Names are built from the figure type and the animation kind, e.g. a rook with
				// Walk gives "RookWalk".
				switch (typeAnim)
				{
						case TypeAnimation.Idle:
								// Random.Range with ints excludes the upper bound, so bishops and
								// unlisted types get only Idle1, while queens and pawns get Idle1
								// or Idle2.
								int rand = 2;
								switch (figure.Type)
								{
										case TypeFigur.Bishop:
												rand = 2;
												break;
										case TypeFigur.Queen:
												rand = 3;
												break;
										case TypeFigur.Pawn:
												rand = 3;
												break;
								}
				
								int num = UnityEngine.Random.Range(1, rand);
								return figure.Type + "Idle" + num;
						case TypeAnimation.Walk:
								return figure.Type + string.Empty + typeAnim;
						case TypeAnimation.Select:
								return figure.Type + string.Empty + typeAnim;
						case TypeAnimation.IdleSelect:
								// Range(1, 2) can only return 1; num is the variable declared in
								// the Idle section, allowed because switch sections share one
								// scope.
								num = UnityEngine.Random.Range(1, 2);
								return figure.Type + "IdleSelect" + num;
						case TypeAnimation.Rotate:
								return figure.Type + string.Empty + typeAnim;
						case TypeAnimation.Attack:
								return figure.Type + string.Empty + typeAnim;
						case TypeAnimation.AttackRange:
								return figure.Type + string.Empty + typeAnim;
						case TypeAnimation.Death:
								return figure.Type + string.Empty + typeAnim;
				}
				// Any other kind gives an empty name.
				return string.Empty;
		}
		
		/// <summary>
		/// Получить имя анимации
		/// </summary>
		/// <param name="figure">Figure.</param>
		/// <param name="typeAnim">Type animation.</param>
		public static string GetNameAnimation(Figure figure, TypeAnimation typeAnim, Figure figureEnemy)
		{
				// Appends the enemy's type, e.g. a knight attacking a pawn gives
				// "KnightAttackPawn"; other kinds give an empty name.
				switch (typeAnim)
				{
						case TypeAnimation.Death:
								return figure.Type + string.Empty + typeAnim + figureEnemy.Type;
						case TypeAnimation.Attack:
								return figure.Type + string.Empty + typeAnim + figureEnemy.Type;
				}
				return string.Empty;
		}
		
		/// <summary>
		/// Поворот фигуры лицом к цели
		/// </summary>
		/// <param name="figure">Фигура которая должна повернуться</param>
		/// <param name="position">Позиция к которой надо сориентироваться</param>
		public static void RotateFigureToPosition(Figure figure, Vector3 position)
		{
				//Поворот фигуры относительно противника 
				Vector3 angleRotateBefour = figure.Obj.transform.rotation.eulerAngles;
				// LookAt is used only to measure the target yaw; the rotation is put back below
				// and the turn is played as an animation instead.
				figure.Obj.transform.LookAt(position);
				// After negation angle is the yaw change, wrapped into -180..180 so the shorter
				// way is taken. Example: yaw 350 before and 10 after gives 340, negated -340, plus
				// 360 gives a 20-degree turn. A zero change queues nothing.
				float angle = angleRotateBefour.y - figure.Obj.transform.rotation.eulerAngles.y;
				if (angle != 0)
				{
						angle = -angle;
						if (angle > 180)
						{
								angle -= 360;
						}
						if (angle < -180)
						{
								angle += 360;
						}
						// Restores the original facing so the queued Rotate step starts from it.
						figure.Obj.transform.rotation = Quaternion.Euler(angleRotateBefour);
						//Добавление в очередь движение поворота
						figure.AnimationSequence.AddSequence(GetNameAnimation(figure, TypeAnimation.Rotate), Math.Abs(angle) / 135f, 0, angle);
						figure.AnimationSequence.AddSequence(GetNameAnimation(figure, TypeAnimation.Idle), 0.0001f);
				}
		}
		#endregion
		
		#region Работа с данными
		/// <summary>
		/// Определить фигуру по ее холдиру
		/// </summary>
		/// <returns>Найденная фигура.</returns>
		/// <param name="obj">Холдир фигуры.</param>
		public static Figure GetFigure(GameObject obj)
		{
				// Linear search by model object; null when no figure owns it.
				foreach (Figure item in figures)
				{
						if (item.Obj == obj)
						{
								return item;
						}
				}
				return null;
		}
		
		/// <summary>
		/// Определить ячейку по ее холдиру
		/// </summary>
		/// <returns>Найденная ячейка.</returns>
		/// <param name="obj">Object.</param>
		public static Cell GetCell(GameObject obj)
		{
				// Skips null slots, which exist on the Triple grid.
				foreach (Cell item in cells)
				{
						if (item != null && item.obj == obj)
						{
								return item;
						}
				}
				return null;
		}
		
		/// <summary>
		/// Определить Короля выбранного цвета
		/// </summary>
		/// <returns>The king.</returns>
		/// <param name="color">Color.</param>
		public static Figure GetKing(ColorPlayer color)
		{
				// First king of that color in list order, or null; Shah treats null as no check.
				foreach (Figure item in figures)
				{
						if (item.Type == TypeFigur.King && item.Color == color)
						{
								return item;
						}
				}
				return null;
		}
		
		/// <summary>
		/// Определить фигуру по ее имени
		/// </summary>
		/// <returns>Найденная фигура.</returns>
		/// <param name="name">Имя фигуры.</param>
		public static Figure GetFigureToName(string name, ColorPlayer color)
		{
				// Matches both Name and color, since both sides share names;
				// LoadCurrentLocationBoard finds existing figures through this.
				foreach (Figure figure in figures)
				{
						if (figure.Name == name && figure.Color == color)
						{
								return figure;
						}
				}
				return null;
		}
		
		/// <summary>
		/// Получить сообщения о матрице доски
		/// </summary>
		/// <returns>The message matrix.</returns>
		public static string GetMatrixPole(Point point)
		{
				// Builds 65 lines of two 6-digit binary fields: cell index and GetFigureNumber
				// code. Convert.ToString(n, 2) gives binary text, read back as a decimal int only
				// so {0:000000} can zero-pad it: index 5 gives "101", then 101, then "000101".
				// Indices up to 63 and codes up to 32 fit in six digits.
				string str = string.Empty;
				int figureNumber = 0;
				for (int i = 0; i < 8; i++)
				{
						for (int j = 0; j < 8; j++)
						{
								figureNumber = GetFigureNumber(i, j);
								str += string.Format("{0:000000}", System.Convert.ToInt32(System.Convert.ToString(j + i * 8, 2))) 
                                + string.Format("{0:000000}", System.Convert.ToInt32(System.Convert.ToString(figureNumber, 2))) + "\n";
						}
				}
				// The last line describes point, with index point.x + point.y * 8, followed by a
				// blank line.
				figureNumber = GetFigureNumber(point.x, point.y);
				str += string.Format("{0:000000}", System.Convert.ToInt32(System.Convert.ToString(point.x + point.y * 8, 2))) 
                    + string.Format("{0:000000}", System.Convert.ToInt32(System.Convert.ToString(figureNumber, 2))) + "\n\n";
				return str;
		}
		
		/// <summary>
		/// Получить ID фигуры на основании ее расположения
		/// </summary>
		/// <returns>The figure number.</returns>
		/// <param name="i">The index.</param>
		/// <param name="j">The J index.</param>
		public static int GetFigureNumber(int i, int j)
		{
				// Codes 1 to 16 for white and 17 to 32 for black: king 1, queen 2, rooks 3–4,
				// bishops 5–6, knights 7–8, pawns 9–16, offset by the figure's Number; black adds
				// 16, so black pawn 7 gives 9 + 7 + 16 = 32. Empty cells give 0; the cell itself
				// must not be null.
				int figureNumber = 0;
				if (cells[i, j].figure != null)
				{
						Figure figure = cells[i, j].figure;
						if (figure.Type == TypeFigur.King)
						{
								figureNumber = 1;
						}
						if (figure.Type == TypeFigur.Queen)
						{
								figureNumber = 2;
						}
						if (figure.Type == TypeFigur.Rook)
						{
								figureNumber = 3 + figure.Number;
						}
						if (figure.Type == TypeFigur.Bishop)
						{
								figureNumber = 5 + figure.Number;
						}
						if (figure.Type == TypeFigur.Knight)
						{
								figureNumber = 7 + figure.Number;
						}
						if (figure.Type == TypeFigur.Pawn)
						{
								figureNumber = 9 + figure.Number;
						}
						if (figure.Color == ColorPlayer.Black)
						{
								figureNumber += 16;
						}
				}
				return figureNumber;
		}
		
		/// <summary>
		/// Получить доску
		/// </summary>
		/// <returns>The board.</returns>
		public static byte[] GetBoard()
		{
				// Encoding read back by CreateFigureNetwork: pawn 1, rook 2, knight 3, bishop 4,
				// queen 5, king 6, plus 6 for black, 0 for empty, with index i at cells[i / 8, i %
				// 8]. Only black is shifted, so red shares the white codes.
				byte[] boardFigur = new byte[64];
				for (int i = 0; i < 64; i++)
				{
						if (cells[i / 8, i % 8].figure == null)
						{
								boardFigur[i] = 0;
						} else
						{
								switch(cells[i / 8, i % 8].figure.Type)
								{
										case TypeFigur.Rook:
												boardFigur[i] = 2;
												break;
										case TypeFigur.Knight:
												boardFigur[i] = 3;
												break;
										case TypeFigur.Bishop:
												boardFigur[i] = 4;
												break;
										case TypeFigur.Queen:
												boardFigur[i] = 5;
												break;
										case TypeFigur.King:
												boardFigur[i] = 6;
												break;
										case TypeFigur.Pawn:
												boardFigur[i] = 1;
												break;
								}
								if (cells[i / 8, i % 8].figure.Color == ColorPlayer.Black)
								{
										boardFigur[i] += 6;
								}
						}
				}
				return boardFigur;
		}
		
		/// <summary>
		/// Проверка доходит ли пешка до края поля
		/// </summary>
		/// <returns>The pawn end cell.</returns>
		public static Figure PawnEndCell()
		{
				// In a network room nothing is reported while it is the other player's turn.
				if (PhotonServer.Instance != null && PhotonServer.Instance.room != null)
				{
						if (PhotonServer.Instance.player.Color != hod)
						{
								return null;
						}
				}
				if (typeGame != TypeGame.Triple)
				{
						if (figures != null)
						{
								foreach (Figure item in figures)
								{
										if (item.Type == TypeFigur.Pawn && item.Cell != null)
										{
												// Two-player modes: a pawn on row 7 if white, on row
												// 0 for any other color.
												if (item.Cell.point.x == (item.Color == ColorPlayer.White ? 7 : 0))
												{
														return item;
												}
										}
								}
						}
				} else
				{
						// Triple: each color promotes on the far edges of the other two, white at
						// y 7 or 11, black at y 0 or 11, red at y 0 or 7. The first matching pawn
						// in list order is returned.
						foreach (Figure item in figures)
						{
								if (item.Type == TypeFigur.Pawn)
								{
										if (item.Color == ColorPlayer.White && (item.Cell.point.y == 7 || item.Cell.point.y == 11))
										{
												return item;
										}
										if (item.Color == ColorPlayer.Black && (item.Cell.point.y == 0 || item.Cell.point.y == 11))
										{
												return item;
										}
										if (item.Color == ColorPlayer.Red && (item.Cell.point.y == 0 || item.Cell.point.y == 7))
										{
												return item;
										}
								}
						}
				}
				return null;
		}
		
		/// <summary>
		/// Замена пешки
		/// </summary>
		/// <param name="pawn">Фигура Пешка.</param>
		/// <param name="type">Тип фигуры.</param>
		public static void ChangePawn(Figure pawn, TypeFigur type)
		{
				// The cell is kept before DeleteFigure, and the new figure is created and placed
				// before the pawn is removed.
				Cell cell = pawn.Cell;
				figures.Add(new Figure(type, pawn.Color, pawn.Cell));
				figures[figures.Count - 1].Update();
				pawn.DeleteFigure();
				// Same codes as GetBoard for the promoted type; types outside rook to queen leave
				// 0 before the black offset.
				byte pawnType = 0;
				switch (type)
				{
						case TypeFigur.Rook:
								pawnType = 2;
								break;
						case TypeFigur.Knight:
								pawnType = 3;
								break;
						case TypeFigur.Bishop:
								pawnType = 4;
								break;
						case TypeFigur.Queen:
								pawnType = 5;
								break;
				}
				if (pawn.Color == ColorPlayer.Black)
				{
						pawnType += 6;
				}
				if (networking)
				{
						// The server gets the square as row * 8 + column, the same index GetBoard
						// uses.
						PhotonServer.Instance.ChangePawn((byte)(cell.point.x * 8 + cell.point.y), pawnType);
				}
				state = State.Game;
				//Пат/Мат
				if (typeGame != TypeGame.Poddavki)
				{
						// Check, mate and stalemate are re-evaluated for hod, the side to move
						// now; Poddavki skips this.
						shah = Shah(hod);
						mat = Mat(hod);
						pat = Pat(hod);
						if (mat || pat)
						{
								// Outside quests a plain message names hod. In a quest stalemate
								// is a loss, and mate counts as a win only when the mated side is
								// not white.
								if (typeGame != TypeGame.Quest)
								{
										Controls.AddMessage(new GUIMessageBox((!pat ? "Проиграл " : "Пат ") + hod + "!", MessageButton.Ok));
								} else
								{
										if (pat)
										{
												Controls.AddMessage(GetMessageBoxEndGame(RezultGame.Lose));
										} else
										{
												if (hod != ColorPlayer.White)
												{
														Controls.AddMessage(GetMessageBoxEndGame(RezultGame.Win));
												} else
												{
														Controls.AddMessage(GetMessageBoxEndGame(RezultGame.Lose));
												}
										}
								}
								// Any mate or stalemate pauses the game with the MatPat reason.
								state = State.Pause;
								statePause = StatePause.MatPat;
						}
				}
		}
		
		/// <summary>
		/// Изменить ход
		/// </summary>
		public static void SwitchHod()
		{
				if (typeGame != TypeGame.Triple)
				{
						// Two-player modes swap between black and white, any non-black becoming
						// black; Triple cycles white, black, red, white.
						hod = (hod == ColorPlayer.Black ? ColorPlayer.White : ColorPlayer.Black);
				} else
				{
						switch (hod)
						{
								case ColorPlayer.White:
										hod = ColorPlayer.Black;
										break;
								case ColorPlayer.Black:
										hod = ColorPlayer.Red;
										break;
								case ColorPlayer.Red:
										hod = ColorPlayer.White;
										break;
						}
				}
				//Изменение таймеров
				if (hod == ColorPlayer.Black)
				{
						// The timers are then made equal: moving to black copies black's value
						// into white's, moving to any other color copies white's into black's.
						// With white 30 and black 45, a switch to black leaves both at 45.
						timeValuePlayerWhite = timeValuePlayerBlack;
				} else
				{
						timeValuePlayerBlack = timeValuePlayerWhite;
				}
				
				//Ход ИИ
				if (hod != ColorPlayer.White)
				{
						// moveAI follows AIEnabled whenever a non-white side is to move; nothing
						// here sets it back to false.
						moveAI = AIEnabled;
				}
				// stepGame counts turns, the unit ReadQuest uses for maxStepQuest.
				stepGame++;
		}
		#endregion

		#region Получить сообщения MessageBox
		/// <summary>
		/// Получить сообщение профиль
		/// </summary>
		/// <returns>Сообщение.</returns>
		public static GUIMessageBox GetProfile(Player player)
		{
				//Фон
				GUIDrawTexture background = new GUIDrawTexture(new Rect(0, 0, Screen.width / 1.503937f, Screen.height / 1.233471f), "Interface/Profile/Background");
				//Аватарка
				GUIDrawTexture avatar = new GUIDrawTexture(new Rect(Screen.width / 28.93939f, Screen.height / 7.855263f, Screen.width / 9.009434f, Screen.height / 5.852941f), "Interface/Profile/Avatar");
				//Значок рейтинга
				GUIDrawTexture raitingIcon = new GUIDrawTexture(new Rect(Screen.width / 6.409396f, Screen.height / 4.664063f, Screen.width / 31.83333f, Screen.height / 23.88f), "Interface/Profile/Reit");
				//Добавить в друзья
				GUIButton friend = new GUIButton(new Rect(Screen.width / 1.969072f, Screen.height / 8.408451f, Screen.width / 8.162394f, Screen.height / 14.925f), "ButtonFriend", Data.GetText("Profile/AddFriend"), "Reg");
				//Отправить сообщение
				GUIButton message = new GUIButton(new Rect(Screen.width / 1.969072f, Screen.height / 5.146552f, Screen.width / 8.162394f, Screen.height / 14.925f), "ButtonMessage", Data.GetText("Profile/SendMessage"), "Reg");
				//Посмотреть игру
				GUIButton look = new GUIButton(new Rect(Screen.width / 1.969072f, Screen.height / 3.316667f, Screen.width / 8.162394f, Screen.height / 14.925f), "ButtonLook", Data.GetText("Profile/Look"), "Reg");
				//Кнопка Выход
				GUIButton exit = new GUIButton(new Rect(Screen.width / 1.632479f, Screen.height / 29.85f, Screen.width / 36.73077f, Screen.height / 24.875f), "Exit", string.Empty, "Reg");
				//Надпись Личные данные
				GUILabel labelTitleLicnue = new GUILabel(new Rect(Screen.width / 2.984375f, Screen.height / 7.556962f, Screen.width / 5.895061f, Screen.height / 18.09091f), Data.GetText("Profile/Statistic"), TextAnchor.MiddleLeft, "Bold");
				//Надпись Выигрыши
				GUILabel labelTitleWin = new GUILabel(new Rect(Screen.width / 2.99373f, Screen.height / 5.30037f, Screen.width / 5.96875f, Screen.height / 18.65625f), Data.GetText("Profile/Win") + ": " + player.Win, TextAnchor.MiddleLeft, "Bold");
				//Надпись Проиграл
				GUILabel labelTitleLose = new GUILabel(new Rect(Screen.width / 2.99373f, Screen.height / 4.60037f, Screen.width / 5.96875f, Screen.height / 18.65625f), Data.GetText("Profile/Lose") + ": " + player.Lose, TextAnchor.MiddleLeft, "Bold");
				//Надпись Покинул Поле
				GUILabel labelTitleLeave = new GUILabel(new Rect(Screen.width / 2.99373f, Screen.height / 4.10037f, Screen.width / 5.96875f, Screen.height / 18.65625f), Data.GetText("Profile/Leave") + ": " + player.Leave, TextAnchor.MiddleLeft, "Bold");
				//Заголовок окна
				GUILabel labelProfile = new GUILabel(new Rect(Screen.width / 53.05556f, Screen.height / 37.3125f, Screen.width / 1.59699f, Screen.height / 11.05556f), Data.GetText("Profile/Profile"), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
				//Заголовок Записи игр
				GUILabel labelHistoryGame = new GUILabel(new Rect(Screen.width / 24.48718f, Screen.height / 3.030457f, Screen.width / 5.335196f, Screen.height / 19.25806f), Data.GetText("Profile/History"), TextAnchor.MiddleLeft, "Bold");
		
				//Надпись Ник игрока
				GUILabel labelLogin = new GUILabel(new Rect(Screen.width / 6.452703f, Screen.height / 6.56044f, Screen.width / 6.006289f, Screen.height / 18.09091f), player.Login, TextAnchor.MiddleLeft, "Bold");		
				//Рейтинг игрока
				GUILabel labelRaiting = new GUILabel(new Rect(Screen.width / 5.305555f, Screen.height / 4.738095f, Screen.width / 10.05263f, Screen.height / 18.09091f), player.Score.ToString(), TextAnchor.MiddleLeft, "Bold");
		
				//Список действующих объектов
				GUIContainer container = new GUIContainer(new Rect(Screen.width / 2 - Screen.width / 1.503937f / 2f, Screen.height / 2 - Screen.height / 1.233471f / 2f, Screen.width / 1.503937f + 1f, Screen.height / 1.233471f + 1f), 
				                                          new GUIObject[]
				{
						background,
						avatar,
						friend,
						message,
						look,
						exit,
						labelTitleLicnue,
						labelTitleWin, 
						labelTitleLose, 
						labelTitleLeave, 
						labelProfile,
						labelHistoryGame,
						labelLogin,
						labelRaiting,
						raitingIcon
				});
				// Every rectangle is a fraction of Screen.width and Screen.height, so the window
				// scales with the resolution; the container is centered by taking half its size
				// from the screen center and is one pixel larger each way. MessageButton.None
				// leaves the GUIButtons inside as the only controls, and labels stay empty until
				// ReadLanguageFile has loaded a table.
				GUIMessageBox messageBox = new GUIMessageBox(string.Empty, MessageButton.None, container);
		
				return messageBox;
		}
		
		/// <summary>
		/// Получить сообщение конца игры
		/// </summary>
		/// <param name="rezult">Результат игры</param>
		/// <returns>Сообщение.</returns>
		public static GUIMessageBox GetMessageBoxEndGame(RezultGame rezult)
		{
				// Win, Lose and Draw share one path; DisconnectEnemy and any other value give
				// null.
				switch (rezult)
				{
						case RezultGame.Win:
						case RezultGame.Lose:
						case RezultGame.Draw:
								// Quest windows offer Yes and No; a draw shows the Lose title and
								// the lost-quest text.
								if (typeGame == TypeGame.Quest)
								{
										//Фон
										GUIDrawTexture background = new GUIDrawTexture(new Rect(0, 0, Screen.width / 1.977226f, Screen.height / 3.262295f), "Interface/WindowEndGame/Background");
										//Кнопка Да
										GUIButton buttonYes = new GUIButton(new Rect(Screen.width / 45.47619f, Screen.height / 4.933884f, Screen.width / 4.441861f, Screen.height / 14.56098f), "ButtonYes", Data.GetText("Yes"), "Reg");
										//Кнопка Нет
										GUIButton buttonNo = new GUIButton(new Rect(Screen.width / 3.835341f, Screen.height / 4.933884f, Screen.width / 4.441861f, Screen.height / 14.56098f), "ButtonNo", Data.GetText("No"), "Reg");
										//Заголовок сообщения
										GUILabel labelTitle = new GUILabel(new Rect(0, 0, Screen.width / 1.989583f, Screen.height / 12.70213f), Data.GetText("Rezult/" + (rezult == RezultGame.Win ? "Win" : "Lose")), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
										//Сообщение
										GUIRichLabel labelMessage = new GUIRichLabel(new Rect(Screen.width / 238.75f, Screen.height / 11.94f, Screen.width / 2.010526f, Screen.height / 9.184615f), Data.GetText((rezult == RezultGame.Win ? "Win" : "Lost") + "Quest"), (int)((Screen.height / 9.184615f) / 3), TextAnchor.MiddleCenter);
										//Список действующих объектов
										GUIContainer container = new GUIContainer(new Rect(Screen.width / 2 - Screen.width / 1.977226f / 2f, Screen.height / 2 - Screen.height / 3.262295f / 2f, Screen.width / 1.977226f + 1f, Screen.height / 3.262295f + 1f), 
						                                          new GUIObject[]
						{
							background,
							buttonYes,
							buttonNo,
							labelTitle,
							labelMessage
						});
										GUIMessageBox messageBox = new GUIMessageBox(string.Empty, MessageButton.None, container);
										return messageBox;
								} else
								{
										//Фон
										GUIDrawTexture background = new GUIDrawTexture(new Rect(0, 0, Screen.width / 1.977226f, Screen.height / 3.262295f), "Interface/WindowEndGame/Background");
				
										//Кнопка ОК
										GUIButton button = new GUIButton(new Rect(Screen.width / 6.77305f, Screen.height / 4.933884f, Screen.width / 4.591346f, Screen.height / 15.30769f), "ButtonYes", Data.GetText("Rezult/End"), "Reg");
										//Заголовок сообщения
										GUILabel labelTitle = new GUILabel(new Rect(0, 0, Screen.width / 1.989583f, Screen.height / 12.70213f), Data.GetText("Rezult/" + (rezult == RezultGame.Draw ? "Draw" : !AIEnabled || rezult == RezultGame.Win ? "Win" : "Lose")), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
										// Outside quests the title is Draw for a draw, Win when AI
										// is off or the result is Win, and Lose otherwise.
										GUIContainer container;
										GUIMessageBox messageBox;
										// With AI on or a draw, the message is the Lose or Pat
										// text followed by hod; otherwise it names the winner as
										// the color opposite to hod, using two fixed strings.
										if (AIEnabled || rezult == RezultGame.Draw)
										{
												//Сообщение
												GUIRichLabel labelMessage = new GUIRichLabel(new Rect(Screen.width / 238.75f, Screen.height / 11.94f, Screen.width / 2.010526f, Screen.height / 9.184615f), (!pat ? Data.GetText("Lose") : Data.GetText("Pat")) + hod + "!", (int)((Screen.height / 9.184615f) / 3), TextAnchor.MiddleCenter);
												//Список действующих объектов
												container = new GUIContainer(new Rect(Screen.width / 2 - Screen.width / 1.977226f / 2f, Screen.height / 2 - Screen.height / 3.262295f / 2f, Screen.width / 1.977226f + 1f, Screen.height / 3.262295f + 1f), 
						                                          new GUIObject[]
						{
							background,
							button,
							labelTitle,
							labelMessage
						});
												messageBox = new GUIMessageBox(string.Empty, MessageButton.None, container);
										} else
										{
												//Сообщение
												GUIRichLabel labelMessage = new GUIRichLabel(new Rect(Screen.width / 238.75f, Screen.height / 11.94f, Screen.width / 2.010526f, Screen.height / 9.184615f), Data.GetText("Rezult/labelWin") + (hod == ColorPlayer.Black ? " Белый" : " Черный"), (int)((Screen.height / 9.184615f) / 3), TextAnchor.MiddleCenter);
												//Список действующих объектов
												container = new GUIContainer(new Rect(Screen.width / 2 - Screen.width / 1.977226f / 2f, Screen.height / 2 - Screen.height / 3.262295f / 2f, Screen.width / 1.977226f + 1f, Screen.height / 3.262295f + 1f), 
						                                          new GUIObject[]
						{
							background,
							button,
							labelTitle,
							labelMessage
						});
												messageBox = new GUIMessageBox(string.Empty, MessageButton.None, container);
										}
										return messageBox;
								}
						case RezultGame.DisconnectEnemy:
								break;
				}
				return null;
		}
		
		/// <summary>
		/// Получить сообщение информации
		/// </summary>
		/// <returns>Сообщение</returns>
		public static GUIMessageBox GetMessageBoxInformation()
		{
				//Фон
				GUIDrawTexture background = new GUIDrawTexture(new Rect(0, 0, Screen.width / 1.977226f, Screen.height / 3.262295f), "Interface/WindowEndGame/Background");
				
				//Кнопка ОК
				GUIButton button = new GUIButton(new Rect(Screen.width / 6.77305f, Screen.height / 4.933884f, Screen.width / 4.591346f, Screen.height / 15.30769f), "ButtonYes", Data.GetText("Return"), "Reg");
				//Заголовок сообщения
				GUILabel labelTitle = new GUILabel(new Rect(0, 0, Screen.width / 1.989583f, Screen.height / 12.70213f), Data.GetText("Information/Title"), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
				//Сообщение
				GUIRichLabel labelMessage = new GUIRichLabel(new Rect(Screen.width / 238.75f, Screen.height / 11.94f, Screen.width / 2.010526f, Screen.height / 9.184615f), Data.GetText("Information/" + typeGame) + (typeGame == TypeGame.Quest ? "Поставить мат за ограниченное количество ходов!" : string.Empty), (int)((Screen.height / 9.184615f) / 3), TextAnchor.MiddleCenter);
				//Список действующих объектов
				GUIContainer container = new GUIContainer(new Rect(Screen.width / 2 - Screen.width / 1.977226f / 2f, Screen.height / 2 - Screen.height / 3.262295f / 2f, Screen.width / 1.977226f + 1f, Screen.height / 3.262295f + 1f), 
						                                          new GUIObject[]
				{
						background,
						button,
						labelTitle,
						labelMessage
				});
				// The text comes from the key "Information/" plus the mode name; quests append a
				// fixed sentence.
				GUIMessageBox messageBox = new GUIMessageBox(string.Empty, MessageButton.None, container);
				return messageBox;
		}
		
		/// <summary>
		/// Получить сообщение конца игры
		/// </summary>
		/// <param name="rezult">Результат игры</param>
		/// <param name="playerWin">Победивший игрок</param>
		/// <param name="playerLose">Проигравший игрок</param>
		/// <returns>Сообщение.</returns>
		public static GUIMessageBox GetMessageBoxEndGame(RezultGame rezult, Player playerWin, Player playerLose, int changeWin, int changeLose)
		{
				// Declared without values; the Win/Lose and Draw branches fill them.
				GUIDrawTexture background;
				GUIButton button;
				GUILabel labelTitle, labelWin, labelLose;
				GUIContainer container;
				GUIMessageBox messageBox;
				//Итоги
				GUILabel labelRezult = new GUILabel(new Rect(Screen.width / 191f, Screen.height / 9.045455f, Screen.width / 1.965021f, Screen.height / 17.55882f), Data.GetText("Rezult/Information"), TextAnchor.MiddleCenter, "Bold");
				//Победитель
				GUILabel playerNameWin = new GUILabel(new Rect(Screen.width / 6.282895f, Screen.height / 5.796116f, Screen.width / 2.825444f, Screen.height / 18.65625f), playerWin.Login, new Color32(194, 152, 79, 255), TextAnchor.MiddleLeft, "Bold");
				//Проигравший
				GUILabel playerLoseName = new GUILabel(new Rect(), string.Empty, "Reg");
				// playerLose may be null, and its labels then stay empty with zero-size
				// rectangles; playerWin is read directly and must not be null.
				if (playerLose != null)
				{
						playerLoseName = new GUILabel(new Rect(Screen.width / 6.282895f, Screen.height / 4.234043f, Screen.width / 2.825444f, Screen.height / 18.65625f), playerLose.Login, new Color32(194, 152, 79, 255), TextAnchor.MiddleLeft, "Bold");
				}
				//Таблица
				GUILabel labelPlayer = new GUILabel(new Rect(Screen.width / 50.26316f, Screen.height / 2.802817f, Screen.width / 9.744898f, Screen.height / 19.9f), Data.GetText("Rezult/labelPlayer"), TextAnchor.MiddleCenter, "Bold");
				GUILabel labelRaiting = new GUILabel(new Rect(Screen.width / 5f, Screen.height / 2.802817f, Screen.width / 8.842592f, Screen.height / 19.9f), Data.GetText("Rezult/labelRaiting"), TextAnchor.MiddleCenter, "Bold");
				GUILabel labelChange = new GUILabel(new Rect(Screen.width / 2.728571f, Screen.height / 2.802817f, Screen.width / 7.64f, Screen.height / 19.9f), Data.GetText("Rezult/labelChange"), TextAnchor.MiddleCenter, "Bold");
				
				GUILabel labelPlayer1 = new GUILabel(new Rect(Screen.width / 159.1667f, Screen.height / 2.388f, Screen.width / 6.970803f, Screen.height / 19.9f), playerWin.Login, new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
				
				GUILabel labelPlayer2 = new GUILabel(new Rect(), string.Empty, "Reg");
				if (playerLose != null)
				{
						labelPlayer2 = new GUILabel(new Rect(Screen.width / 159.1667f, Screen.height / 2.023729f, Screen.width / 6.970803f, Screen.height / 19.9f), playerLose.Login, new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
				}
				
				GUILabel labelScorePlayer1 = new GUILabel(new Rect(Screen.width / 4.547619f, Screen.height / 2.388f, Screen.width / 13.26389f, Screen.height / 19.9f), playerWin.Score.ToString(), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
				GUILabel labelScorePlayer2 = new GUILabel(new Rect(), string.Empty, "Reg");
				if (playerLose != null)
				{
						labelScorePlayer2 = new GUILabel(new Rect(Screen.width / 4.547619f, Screen.height / 2.023729f, Screen.width / 13.26389f, Screen.height / 19.9f), playerLose.Score.ToString(), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
				}
				
				// Positive changes get a "+" prefix; negative ones already carry "-" from
				// ToString, and zero shows as "0": 12 gives "+12", -12 gives "-12".
				GUILabel labelRaizePlayer1 = new GUILabel(new Rect(Screen.width / 2.645429f, Screen.height / 2.388f, Screen.width / 9.009434f, Screen.height / 19.9f), (changeWin > 0 ? "+" : string.Empty) + changeWin.ToString(), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
				GUILabel labelRaizePlayer2 = new GUILabel(new Rect(Screen.width / 2.645429f, Screen.height / 2.023729f, Screen.width / 9.009434f, Screen.height / 19.9f), (changeLose > 0 ? "+" : string.Empty) + changeLose.ToString(), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
				// Win and Lose differ only in the title; Draw relabels the two rows as first and
				// second player; DisconnectEnemy and unknown values return null.
				switch (rezult)
				{
						case RezultGame.Win:
						case RezultGame.Lose:
								//Фон
								background = new GUIDrawTexture(new Rect(0, 0, Screen.width / 1.921529f, Screen.height / 1.470443f), "Interface/WindowEndGameRezult/Background");
				
								//Кнопка ОК
								button = new GUIButton(new Rect(Screen.width / 6.77305f, Screen.height / 1.696023f, Screen.width / 4.591346f, Screen.height / 15.30769f), "ButtonYes", Data.GetText("Rezult/End"), "Reg");
								//Заголовок сообщения
								labelTitle = new GUILabel(new Rect(0, 0, Screen.width / 1.989583f, Screen.height / 12.70213f), Data.GetText("Rezult/" + (rezult == RezultGame.Win ? "Win" : "Lose")), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
								//Победитель
								labelWin = new GUILabel(new Rect(Screen.width / 50.26316f, Screen.height / 5.796116f, Screen.width / 7.234848f, Screen.height / 18.65625f), Data.GetText("Rezult/labelWin"), TextAnchor.MiddleLeft, "Bold");
								//Проигравший
								labelLose = new GUILabel(new Rect(Screen.width / 50.26316f, Screen.height / 4.234043f, Screen.width / 7.234848f, Screen.height / 18.65625f), Data.GetText("Rezult/labelLose"), TextAnchor.MiddleLeft, "Bold");
				
								//Список действующих объектов
								container = new GUIContainer(new Rect(Screen.width / 2 - Screen.width / 1.921529f / 2f, Screen.height / 2 - Screen.height / 1.470443f / 2f, Screen.width / 1.921529f + 1f, Screen.height / 1.470443f + 1f), 
						                                          new GUIObject[]
						{
							background,
							button,
							labelTitle,
							labelRezult,
							labelWin,
							labelLose,
							playerNameWin,
							playerLoseName,
							labelPlayer,
							labelRaiting,
							labelChange,
							labelPlayer1,
							labelPlayer2,
							labelScorePlayer1,
							labelScorePlayer2,
							labelRaizePlayer1,
							labelRaizePlayer2
						});
								messageBox = new GUIMessageBox(string.Empty, MessageButton.None, container);
								return messageBox;
						case RezultGame.DisconnectEnemy:
								break;
						case RezultGame.Draw:
								//Фон
								background = new GUIDrawTexture(new Rect(0, 0, Screen.width / 1.921529f, Screen.height / 1.470443f), "Interface/WindowEndGameRezult/Background");
				
								//Кнопка ОК
								button = new GUIButton(new Rect(Screen.width / 6.77305f, Screen.height / 1.696023f, Screen.width / 4.591346f, Screen.height / 15.30769f), "ButtonYes", Data.GetText("Rezult/End"), "Reg");
								//Заголовок сообщения
								labelTitle = new GUILabel(new Rect(0, 0, Screen.width / 1.989583f, Screen.height / 12.70213f), Data.GetText("Rezult/" + "Draw"), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
								//Первый игрок
								labelWin = new GUILabel(new Rect(Screen.width / 50.26316f, Screen.height / 5.796116f, Screen.width / 7.234848f, Screen.height / 18.65625f), Data.GetText("Rezult/labelPlayer1"), TextAnchor.MiddleLeft, "Bold");
								//Второй игрок
								labelLose = new GUILabel(new Rect(Screen.width / 50.26316f, Screen.height / 4.234043f, Screen.width / 7.234848f, Screen.height / 18.65625f), Data.GetText("Rezult/labelPlayer2"), TextAnchor.MiddleLeft, "Bold");
				
								//Список действующих объектов
								container = new GUIContainer(new Rect(Screen.width / 2 - Screen.width / 1.921529f / 2f, Screen.height / 2 - Screen.height / 1.470443f / 2f, Screen.width / 1.921529f + 1f, Screen.height / 1.470443f + 1f), 
						                                          new GUIObject[]
						{
							background,
							button,
							labelTitle,
							labelRezult,
							labelWin,
							labelLose,
							playerNameWin,
							playerLoseName,
							labelPlayer,
							labelRaiting,
							labelChange,
							labelPlayer1,
							labelPlayer2,
							labelScorePlayer1,
							labelScorePlayer2,
							labelRaizePlayer1,
							labelRaizePlayer2
						});
								messageBox = new GUIMessageBox(string.Empty, MessageButton.None, container);
								return messageBox;
				}
				return null;
		}
		
		/// <summary>
		/// Получить сообщение регистрации выполнена
		/// </summary>
		/// <returns>Сообщение</returns>
		public static GUIMessageBox GetMessageBoxRegistrationComplite()
		{
				//Фон
				GUIDrawTexture background = new GUIDrawTexture(new Rect(0, 0, Screen.width / 1.977226f, Screen.height / 3.262295f), "Interface/WindowEndGame/Background");
				
				//Кнопка ОК
				GUIButton button = new GUIButton(new Rect(Screen.width / 6.77305f, Screen.height / 4.933884f, Screen.width / 4.591346f, Screen.height / 15.30769f), "ButtonYes", Data.GetText("Return"), "Reg");
				//Заголовок сообщения
				GUILabel labelTitle = new GUILabel(new Rect(0, 0, Screen.width / 1.989583f, Screen.height / 12.70213f), Data.GetText("Registration/Complite"), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
				//Сообщение
				GUIRichLabel labelMessage = new GUIRichLabel(new Rect(Screen.width / 238.75f, Screen.height / 11.94f, Screen.width / 2.010526f, Screen.height / 9.184615f), Data.GetText("Registration/CompliteInformation"), (int)((Screen.height / 9.184615f) / 3), TextAnchor.MiddleCenter);
				//Список действующих объектов
				GUIContainer container = new GUIContainer(new Rect(Screen.width / 2 - Screen.width / 1.977226f / 2f, Screen.height / 2 - Screen.height / 3.262295f / 2f, Screen.width / 1.977226f + 1f, Screen.height / 3.262295f + 1f), 
						                                          new GUIObject[]
				{
						background,
						button,
						labelTitle,
						labelMessage
				});
				// Same layout as the information window, with registration texts.
				GUIMessageBox messageBox = new GUIMessageBox(" ", MessageButton.None, container);
				return messageBox;
		}

		/// <summary>
		/// Конвертация
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="text">Text.</param>
		public static string ConvertString(string text)
		{
			// Maps mode and quest identifiers to their Russian display names and back, and
			// "True"/"False" to "Yes"/"No"; any other text comes back unchanged.
			switch (text)
			{
				case "Classic" :
					return "Классический";
				case "Poddavki" :
					return "Поддавки";
                case "True":
                    return "Yes";
                case "False":
                    return "No";
                case "Quest Mat 1":
                    return "Мат в 1 ход";
                case "Quest Mat 2":
                    return "Мат в 2 хода";
                case "Quest Mat 3":
                    return "Мат в 3 хода";
                case "Quest Mat 4":
                    return "Мат в 4 хода";
                case "Quest Mat 5":
                    return "Мат в 5 ходов";
                case "Мат в 1 ход":
                    return "Quest Mat 1";
                case "Мат в 2 хода":
                    return "Quest Mat 2";
                case "Мат в 3 хода":
                    return "Quest Mat 3";
                case "Мат в 4 хода":
                    return "Quest Mat 4";
                case "Мат в 5 ходов":
                    return "Quest Mat 5";
			}
			return text;
		}
		
		/// <summary>
		/// Выход в меню
		/// </summary>
		public static void ExitToMenu()
		{
				// Clears the selection, result flags, turn counter and AI turn before the menu
				// scene loads; MenuState is then set to 0.
				selectFigure = null;
				tempSelectFigure = null;
				shah = false;
				mat = false;
				pat = false;
				stepGame = 0;
				moveAI = false;
				Application.LoadLevel("Menu");
				PlayerPrefs.SetInt("MenuState", 0);
		}

		/// <summary>
		/// Перезагрузить квест
		/// </summary>
		public static void QuestReload()
		{
				//Удалить все фигуры
				while (figures.Count > 0)
				{
					// Deletes every figure by always removing the first one; the loop ends only
					// because DeleteFigure takes it out of figures.
					figures[0].DeleteFigure();
				}
				foreach (Cell t in cells)
				{
					t.figure = null;
				}
				// Clock from "Time to step", written by ReadQuest, so ReadQuest must have run
				// first; both sides get the same per-move time.
				timeValuePlayerWhite = PlayerPrefs.GetInt("Time to step");
				timeValuePlayerBlack = timeValuePlayerWhite;
				typeTime = TypeTime.PerTime;
				//Создание доски
				string[,] board = new string[8, 8];
				for (int i = 0; i < 8; i++)
				{
						for (int j = 0; j < 8; j++)
						{
								// boardQuest lines, also filled by ReadQuest, are split on spaces
								// into the token form CreateBoard expects.
								board [i, j] = boardQuest [i].Split(' ') [j];
						}
				}
				CreateBoard(board);
				history = new List<HistoryStep>();
				// White always moves first after a reload, with AI turn state and selection
				// cleared.
				Data.hod = ColorPlayer.White;
				Data.moveAI = false;
				Main.startAI = null;
				selectFigure = null;
				tempSelectFigure = null;
				shah = false;
				mat = false;
				pat = false;
				stepGame = 0;
				state = State.Game;
				// The highlight refresh runs last, after the new figures and state are in place.
				ResolutionMove.UpdateBackLight();
		}

		/// <summary>
		/// Прочитать языковой файл
		/// </summary>
		public static void ReadLanguageFile()
		{
				//Чтение файла ресурсов
				string resource = PlayerPrefs.GetString("Languge");
				// The path is persistentDataPath/Language/<name>.language, the name taken from the
				// PlayerPrefs key "Languge" as spelled. When the file is missing the previous
				// table stays, null before any load, and GetText then returns empty strings.
				if (!File.Exists(Application.persistentDataPath + "/Language/" + resource + ".language"))
				{
						return;
				}
				textLanguage = File.ReadAllLines(Application.persistentDataPath + "/Language/" + resource + ".language");
		}

		/// <summary>
		/// Получить историю
		/// </summary>
		/// <param name="color">Color.</param>
		public static void GetHistory(ColorPlayer color)
		{
				// Returns without change when no game has been created.
				if (history == null)
				{
					return;
				}
				string str = string.Empty;
				// Looks only at the last 16 entries, or all if there are fewer; with 20 entries
				// the scan starts at index 4.
				int i = Mathf.Clamp(history.Count - 16, 0, history.Count);
				for (; i < history.Count; i++)
				{
						if (history [i].Color == color)
						{
								// Move number i / 2 + 1 assumes entries alternate between two
								// sides: indices 4 and 5 both become move 3.
								str += (i / 2 + 1) + ". " + history [i] + "\n";
						}
				}
				// Only white and black have a target string; the result for any other color is not
				// kept.
				if (color == ColorPlayer.White)
				{
						historyWhite = str;
				}
				if (color == ColorPlayer.Black)
				{
						historyBlack = str;
				}
		}
		
		/// <summary>
		/// Получить количество уничтоженных фигур
		/// </summary>
		public static void GetKolFigureDistroy(ColorPlayer color)
		{
				// Returns without change when no game has been created.
				if (history == null)
				{
					return;
				}
				// First line: localized type names from GetText; second line: the counts in the
				// same order.
				string destroyString = Data.GetText("Figure/Name/King") + "    " + Data.GetText("Figure/Name/Queen") + "    " + Data.GetText("Figure/Name/Rook") + 
						"    " + Data.GetText("Figure/Name/Bishop") + "    " + Data.GetText("Figure/Name/Knight") + "    " + 
						Data.GetText("Figure/Name/Pawn");
				int kolKing = 0, kolQueen = 0, kolRook = 0, kolBishop = 0, kolKnight = 0, kolPawn = 0;
				foreach (HistoryStep h in history)
				{
						// Counts capturing steps made by color, grouped by the type taken.
						if (h.Attack && h.Color == color)
						{
								switch (h.FigureDestroy)
								{
										case TypeFigur.Rook:
												kolRook++;
												break;
										case TypeFigur.Knight:
												kolKnight++;
												break;
										case TypeFigur.Bishop:
												kolBishop++;
												break;
										case TypeFigur.Queen:
												kolQueen++;
												break;
										case TypeFigur.King:
												kolKing++;
												break;
										case TypeFigur.Pawn:
												kolPawn++;
												break;
								}
						}
				}
				string kolFigureDest = kolKing + "     " + kolQueen + "    " + kolRook + "     " + kolBishop + "    " + kolKnight + "    " + kolPawn;
				if (color == ColorPlayer.White)
				{
						kolFigureDestWhite = destroyString + "\n" + kolFigureDest;
				}
				if (color == ColorPlayer.Black)
				{
						kolFigureDestBlack = destroyString + "\n" + kolFigureDest;
				}
		}
		#endregion
		
		#region Главное меню
		/// <summary>
		/// Новая текстовая строка на языке
		/// </summary>
		/// <returns>Строка с заменнеными значениями</returns>
		/// <param name="path">Path.</param>
		public static string GetText(string path)
		{
				// Each table line is key, tab, value, e.g. "Profile/Win" then a tab and the text;
				// the first line whose key equals path wins. No table or no match gives an empty
				// string.
				if (textLanguage == null)
				{
						return string.Empty;
				}
				//Поиск данных
				foreach (string line in textLanguage)
				{
						if (line.Split('\t')[0] == path)
						{
								return line.Split('\t')[1];
						}
				}
				return string.Empty;
		}
		
		/// <summary>
		/// Проигровать звук
		/// </summary>
		/// <param name="type">Type.</param>
		public static void SoundPlay(TypeSound type)
		{
				// Plays only when neither "Sound" nor "SoundEffect" exists in PlayerPrefs, so
				// storing either key mutes these clicks.
				if (!PlayerPrefs.HasKey("Sound") && !PlayerPrefs.HasKey("SoundEffect"))
				{
						// Sources are the AudioSource components on the scene object "Audio",
						// picked by clip name; volume is SoundEffectValue / 100, so 75 gives 0.75
						// and a missing key gives 0.
						List<AudioSource> sources = new List<AudioSource>(GameObject.Find("Audio").GetComponents<AudioSource>());
						switch (type)
						{
								case TypeSound.Button:
										sources.Find(n => n.clip.name == "ClickButton").volume = PlayerPrefs.GetInt("SoundEffectValue") / 100f;
										sources.Find(n => n.clip.name == "ClickButton").Play();
										break;
								case TypeSound.ComboBox:
										sources.Find(n => n.clip.name == "ClickComboBox").volume = PlayerPrefs.GetInt("SoundEffectValue") / 100f;
										sources.Find(n => n.clip.name == "ClickComboBox").Play();
										break;
								case TypeSound.CheckBox:
										sources.Find(n => n.clip.name == "ClickCheckBox").volume = PlayerPrefs.GetInt("SoundEffectValue") / 100f;
										sources.Find(n => n.clip.name == "ClickCheckBox").Play();
										break;
						}
				}
		}
		#endregion

		#region Функция откатов шагов
		/// <summary>
		/// Откатить шаг
		/// </summary>
		public static void ReturnStep()
		{
			//Делаем шаг возврата
				for (int i = 0; i < 2; i++)
				{
						// Undoes up to two entries, one move of each side in an AI game; with
						// fewer entries the extra passes do nothing.
						if (history.Count > 0)
						{
								// Sets the moved figure's Cell back to the old cell; the next line
								// reaches it through OldCell.figure, so the Cell setter must move
								// the cell links.
								history [history.Count - 1].NewCell.figure.Cell = history [history.Count - 1].OldCell;
								history [history.Count - 1].OldCell.figure.Update();
								//Если это атакующий ход
								if (history [history.Count - 1].Attack)
								{
										// A captured figure is recreated on the target cell with
										// the color opposite the mover, white for any non-white
										// mover; its type comes from the history entry, but no
										// number is passed.
										figures.Add(new Figure(history [history.Count - 1].FigureDestroy, history [history.Count - 1].Color == ColorPlayer.White ? ColorPlayer.Black : ColorPlayer.White, history [history.Count - 1].NewCell));
										history [history.Count - 1].NewCell.figure.Update();
								}
								// Removed last so the lines above can still read the entry.
								history.RemoveAt(history.Count - 1);
						}
				}
				//Обновление ИИ
				Main.ai.SetBoard(ConvertBoard());
		}
	#endregion

	#region Функция работы с модальными фигурами
	
	/// <summary>
	/// Прочитать файлы Ассетов
	/// </summary>
	public static void ReadAssetsBundle()
	{
		//Очистить все файлы в менеджере
		foreach (var item in assetBundle)
		{
			// Unload(true) also unloads objects already loaded from each bundle, and the
			// dictionary is emptied before the rescan.
			item.Value.Unload(true);
		}
		assetBundle.Clear();
		//Определить платформу для загрузки
		string platform = String.Empty;
		// Android reads Sets/Android, every other platform Sets/PC.
		if (Application.platform == RuntimePlatform.Android)
		{
			platform = "Android";
		} else
		{
			platform = "PC";
		}
		//Чтение всех нужных ассетов
		if (System.IO.Directory.Exists(Application.persistentDataPath + "/Sets/"))
		{
			// Only the Sets folder is tested for existence; each subfolder of the platform folder
			// is one figure set.
			foreach (string set in System.IO.Directory.GetDirectories(Application.persistentDataPath + "/Sets/" + platform + "/"))
			{
				// Key: the second-to-last '/' segment of the path, a '/', and the file name cut at
				// its first dot, so a file Pawn.v2.bundle ends in "Pawn". Dictionary.Add throws on
				// a repeated key.
				foreach (string pathBundleFile in System.IO.Directory.GetFiles(set + "/"))
				{
					//Добавление файла в менеджер
					assetBundle.Add(pathBundleFile.Split('/')[pathBundleFile.Split('/').Length - 2] + "/" + 
                        pathBundleFile.Split('/')[pathBundleFile.Split('/').Length - 1].Split('.')[0], AssetBundle.CreateFromFile(pathBundleFile));
				}
			}
		}
	}
		
	/// <summary>
	/// Загрузить новый набор фигур
	/// </summary>
	public static void LoadFigureNewSet(string set)
	{
		// Selection is remembered by cell, because the figure objects themselves are replaced.
		Cell selectCell = null;
		Cell educationSelectCell = null;
		if (Data.selectFigure != null)
		{
			selectCell = Data.selectFigure.Cell;
		}
		Data.selectFigure = null;
		if (Data.educationFigureAllowedSelect != null)
		{
			educationSelectCell = Data.educationFigureAllowedSelect.Cell;
		}
		// Each new figure is inserted at i, pushing the old one to i + 1, which is then deleted;
		// the count stays steady only because DeleteFigure removes it from figures. Type, color,
		// cell and number are copied, and the model comes from set.
		for (int i = 0; i < figures.Count; i++)
		{
			//Создаем новую фигуру
			Data.figures.Insert(i, new Figure(Data.figures [i].Type, Data.figures [i].Color, Data.figures[i].Cell, Data.figures[i].Number, set));
			//Удаляем старую фигуру
			Data.figures [i + 1].DeleteFigure();
			Data.StartAnimationFigure(Data.figures [i], Data.GetNameAnimation(Data.figures [i], TypeAnimation.Idle));
			Data.figures [i].Update();
		}
		// The selection is found again through the cell, which now holds the new figure.
		if (selectCell != null)
		{
			Data.selectFigure = selectCell.figure;
		}
		if (educationSelectCell != null)
		{
			Data.educationFigureAllowedSelect = educationSelectCell.figure;
		}
		// The chosen set name is saved under "SetFigure".
		PlayerPrefs.SetString("SetFigure", set);
	}
	#endregion

#region Работа с классом Step
	/// <summary>
	/// Начать выполнять последовательность
	/// </summary>
	/// <param name="sequence">Sequence.</param>
	public static void LoadSequence(string[] sequence)
	{
		// Each string is logged, parsed by Step, and its figure moved to the new cell and placed,
		// in array order.
		foreach (string str in sequence)
		{
			Debug.Log(str);
			Step step = new Step(str);
			step.SelectFigure.Moving(step.NewCell);
			step.SelectFigure.Update();
		}
	}
	#endregion

	#region Создаеие доски
	/// <summary>
	/// Загрузить текущую позицию на поле
	/// </summary>
	/// <param name="steps">Steps.</param>
	public static void LoadCurrentLocationBoard(string[,] steps)
	{
		//Сброс существующих фигур
		foreach (Figure item in figures)
		{
				// flag marks figures matched to the new position; unmarked ones are deleted at the
				// end.
				item.flag = false;
		}
		// Tokens map straight to cells[i, j] here, without the row flip CreateBoard uses.
		for (int i = 0; i < 8; i++)
		{
				for (int j = 0; j < 8; j++)
				{
						//Проверка на null
						if (steps [i, j] == "...")
						{
								continue;
						}
						//Создание новой фигуры
						string figureName = string.Empty;
						TypeFigur type = TypeFigur.Pawn;
						switch (steps [i, j] [1])
						{
								case 'R':
										figureName = "Rook";
										type = TypeFigur.Rook;
										break;
								case 'N':
										figureName = "Knight";
										type = TypeFigur.Knight;
										break;
								case 'B':
										figureName = "Bishop";
										type = TypeFigur.Bishop;
										break;
								case 'Q':
										figureName = "Queen";
										type = TypeFigur.Queen;
										break;
								case 'K':
										figureName = "King";
										type = TypeFigur.King;
										break;
								case 'P':
										figureName = "Pawn";
										type = TypeFigur.Pawn;
										break;
						}
						ColorPlayer color = steps [i, j] [0] == 'W' ? ColorPlayer.White : ColorPlayer.Black;
						// A digit d names the existing figure "<Type><d - 1>", so "WR2" looks for
						// "Rook1". '*' means a new figure numbered by how many of that type and
						// color exist, e.g. with two white knights the new one gets number 2 and
						// name "Knight2".
						if (steps[i, j][2] != '*')
						{
								figureName += (int.Parse(steps [i, j] [2].ToString()) - 1).ToString();
						} else
						{
								int copyNumber = 0;
								foreach (Figure copyFigure in figures)
								{
										// figureName still holds only the type name here, so it
										// equals Type.ToString().
										if (copyFigure.Type.ToString() == figureName && copyFigure.Color == color)
										{
												copyNumber++;
										}
								}
								figureName += copyNumber.ToString();
								figures.Add(new Figure(type, color, cells [i, j], copyNumber));
						}
						//Перемещение уже созданной фигуры
						Figure figure = GetFigureToName(figureName, color);
						// The lookup expects Figure.Name to be the type name followed by the
						// number; when nothing matches, the token moves no figure.
						if (figure != null)
						{
								figure.Cell = cells [i, j];
								figure.Update();
								figure.flag = true;
						}
				}
		}
		//Удаление всех фигур которые не нашли свой эквивалент

		for (int i = 0; i < figures.Count; i++)
		{
				// The cell is cleared before deletion; deleting shrinks figures, so i is stepped
				// back to visit the element that moved into this slot.
				if (!figures [i].flag)
				{
						//Удаление фигуры
						figures [i].Cell = null;
						figures [i].DeleteFigure();
						i--;
				}
		}
	}
	#endregion
}
