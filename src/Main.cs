/*
 * Drives one chess match scene in Unity. Start builds the board through the shared static Data
 * class for the chosen game type, creates the AlgorithmicAI when enabled, and turns the camera for
 * network roles. Each frame, Update advances animations, player clocks and the Data.state machine,
 * and it routes mouse input to the selection and move methods. It also launches the AI search on a
 * worker thread, whose result fields are applied on the main thread once that thread has stopped.
 * FixedUpdate refreshes history text and lighting about once a second, and OnGUI draws the HUD,
 * the pawn promotion choice and the pause dialogs that change Data.state. Board cells are (x, y)
 * but AI points are (7 - y, x), so every hand-off between them converts.
 */
using UnityEngine;
using System;
using System.IO;
using System.Threading;
using System.Text;
using EpicChessAI;
using PhotonCommon;

/// <summary>
/// Start reads Data.typeGame, Data.networking and Data.AIEnabled, and PhotonServer.Instance when
/// networking, so these must be set before this component starts.
/// </summary>
public class Main : MonoBehaviour
{
	/// <summary>
	/// Created in Start and given the selected figure every frame outside Chapaev; in Education it
	/// also receives the allowed figure's cell as a highlight.
	/// </summary>
	private ResolutionMove resolutionMove;
	/// <summary>
	/// Updated every frame, except in Chapaev while a figure is selected, so aiming a figure there
	/// does not also move the camera.
	/// </summary>
	private CameraMove camMove;
	/// <summary>
	/// Pawn reported by Data.PawnEndCell in Update; OnGUI passes it to Data.ChangePawn when a
	/// promotion is chosen. Update stores it before switching the state, so it is set when the
	/// picker appears.
	/// </summary>
	private Figure pawnEndCell;
	private String kitPoleHistory;
	private float time;

	/// <summary>
	/// Seconds summed from Time.deltaTime in Update and drained one second at a time by
	/// FixedUpdate.
	/// </summary>
	private float timeUpdateHistory;
	private int fps;

    /// <summary>
    /// Static, so it outlives this component; replaced in Start and, for Izmena, after each applied
    /// AI move.
    /// </summary>
    public static AlgorithmicAI ai;
	/// <summary>
	/// Human move in AI coordinates, written by Move and read by StartAI on the worker thread; for
	/// board cell (2, 5) it holds (2, 2).
	/// </summary>
	private EpicChessAI.Point start;
	private EpicChessAI.Point end;
	/// <summary>
	/// Worker running StartAI. While it is alive, Update returns before reading input and OnGUI
	/// shows the thinking notice.
	/// </summary>
	public static Thread startAI;
    /// <summary>
    /// AI move converted back to board coordinates by StartAI. A default Point in both fields means
    /// no move is pending; Update applies the move and resets them, and quest reloads reset them so
    /// an old move is not replayed on the new board.
    /// </summary>
    private Point startCellAIHod;
    private Point endCellAIHod;

    /// <summary>
    /// Diagnostic buffer; each writer appends, logs it with Debug.Log and then replaces it with a
    /// new builder, so text does not pile up between logs.
    /// </summary>
    private System.Text.StringBuilder sbBoardLog = new System.Text.StringBuilder();

    /// <summary>
    /// One box created in Start and reused for the timeout notice, whose text is overwritten when a
    /// clock runs out.
    /// </summary>
    private GUIMessageBox message;

	/// <summary>
	/// Builds the board unless networking, sets White to move, creates the AI with an evaluation
	/// chosen by game type, and prepares camera and messages.
	/// </summary>
	void Start()
	{
		TypeGame typeGame = Data.typeGame;
        if (!Data.networking)
        {
            // Quest and Education build their boards in the branches below, so only the other
            // types use the type-based CreateGame.
            if (typeGame != TypeGame.Quest && typeGame != TypeGame.Education)
            {
                Data.CreateGame(typeGame);
            }
            if (typeGame == TypeGame.Quest)
            {
                // Устанавливаем время на шаг хода
                Data.timeValuePlayerWhite = PlayerPrefs.GetInt("Time to step");
                // Both sides get the same per-step limit, read once from PlayerPrefs for White and
                // copied to Black.
                Data.timeValuePlayerBlack = Data.timeValuePlayerWhite;
                Data.typeTime = TypeTime.StepIsLimited;
                // Устанавливаем фигуры
                string[,] board = new string[8, 8];
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        // Each string in Data.boardQuest is one row of space-separated tokens, and
                        // token j of row i becomes board[i, j]. A row with fewer than eight tokens
                        // makes the index throw IndexOutOfRangeException.
                        board[i, j] = Data.boardQuest[i].Split(' ')[j];
                    }
                }
                Data.CreateGame(board);
            }
            if (typeGame == TypeGame.Education)
            {
                // Education starts from an 8x8 array whose entries are all null.
                Data.CreateGame(new string[8, 8]);
            }
        }

		// The side to move starts as White in every mode, including network games.
		Data.hod = ColorPlayer.White;
		resolutionMove = new ResolutionMove();
		camMove = new CameraMove();

		pawnEndCell = null;

        // Запуск ИИ
        if (Data.AIEnabled)
        {
            // The AI always plays White. Only Izmena and Quest copy the current Data board into it
            // with SetBoard; Classic and the default case keep the AI's own starting board.
            switch (typeGame)
            {
                case TypeGame.Classic:
                    ai = new AlgorithmicAI(EpicChessAI.ChessBoard.EPlayerColor.White, EBoardEvaluation.Board, Data.lvlAI);
                    break;
                case TypeGame.Izmena:
                    ai = new AlgorithmicAI(EpicChessAI.ChessBoard.EPlayerColor.White, EBoardEvaluation.Izmena, Data.lvlAI);
                    ai.SetBoard(Data.ConvertBoard());
                    break;
                case TypeGame.Quest:
                    ai = new AlgorithmicAI(EpicChessAI.ChessBoard.EPlayerColor.White, EBoardEvaluation.Quest, Data.lvlAI);
                    ai.SetBoard(Data.ConvertBoard());
                    break;
                default:
                    ai = new AlgorithmicAI(EpicChessAI.ChessBoard.EPlayerColor.White, EBoardEvaluation.Board, Data.lvlAI);
                    break;
            }
            // Logs the display board and the AI board one after the other so that a mismatch
            // between them shows at startup.
            sbBoardLog.AppendLine("***** Запуск игры *****");
            sbBoardLog.AppendLine("Основная доска");
            sbBoardLog.AppendLine(GetDataBoard());
            sbBoardLog.AppendLine("Доска ИИ");
            sbBoardLog.AppendLine(ai.GetBoard());
            UnityEngine.Debug.Log(sbBoardLog.ToString());
            sbBoardLog = new System.Text.StringBuilder();
        }

		if (Data.networking)
		{
			// Rotation is called with 180 for a Black player and 90 for a viewer; both calls
			// happen if both conditions hold.
			if (PhotonServer.Instance.player.Color == ColorPlayer.Black)
				camMove.Rotation(new Vector2(180, 0));
			if (PhotonServer.Instance.player.Viewer)
				camMove.Rotation(new Vector2(90, 0));
		}

        // Empty text here; the timeout branch in Update fills it before showing it.
        message = new GUIMessageBox(string.Empty);

        ResolutionMove.UpdateBackLight();
        
        // Removes any message box still registered in Controls so the game starts without one.
        if (Controls.currentMessageBox != null) Controls.RemoveMessage();
	}


	/// <summary>
	/// Order matters: animations step before the deferred-step check, the state machine runs
	/// afterwards, and input is read only in State.Game once any AI worker has stopped.
	/// </summary>
	void Update()
	{
		timeUpdateHistory += Time.deltaTime;

		// In Chapaev neither move highlighting nor pawn promotion is checked.
		if (Data.typeGame != TypeGame.Chapaev)
		{
			if (resolutionMove != null)
			{
				resolutionMove.Update(Data.selectFigure);
			}
			if(Data.PawnEndCell() != null)
			{
				// Stored before the state changes, so the PawnEndCell branch of OnGUI can use it
				// on the same frame.
				pawnEndCell = Data.PawnEndCell();
				Data.state = State.PawnEndCell;
			}
		}

        if (PhotonServer.Instance != null)
            PhotonServer.Instance.chat.Update();
		
		if (Data.typeGame != TypeGame.Chapaev)
		{
			camMove.Update();
		}
		else
		{
			if (Data.selectFigure == null)
				camMove.Update();
		}

		// Steps each figure's queued animation; the null check skips this while no figure list
		// exists.
		if (Data.figures != null)
		for (int i = 0; i < Data.figures.Count; i++)
		{
			if (Data.figures[i].AnimationSequence != null)
			{
				Data.figures[i].AnimationSequence.Update();
			}
		}

        // The flag ends true only if the list has at least one figure and every sequence is empty;
        // the first non-empty sequence stops the scan, and an empty list leaves it false.
        bool animationsEnded = false;

        foreach (var figure in Data.figures)
        {
            if (figure.AnimationSequence.GetCount() == 0)
                animationsEnded = true;
            else
            {
                animationsEnded = false;
                break;
            }
        }

        // A step held in Data.waitStep runs only after every animation has finished, and is
        // cleared so it runs once.
        if (animationsEnded)
            if (Data.waitStep != null)
            {
                Data.waitStep.OldCell.figure.Moving(Data.waitStep.NewCell);
                Data.waitStep = null;
            }

		switch (Data.state)
		{
			// Any queued animation switches the state to Animation, but the rest of this case
			// still runs on this frame.
			case State.Game:

                if (Data.figures != null)
                for (int i = 0; i < Data.figures.Count; i++)
                    if (Data.figures[i].AnimationSequence.GetCount() > 0)
                        Data.state = State.Animation;

				// Если игра с лимитом времени, то -
                if (Data.typeGame != TypeGame.Education)
                {
                    // Only the side to move loses time, and only while its clock is positive, so a
                    // clock already at 0 is never counted down.
                    if (Data.hod == ColorPlayer.White && Data.timeValuePlayerWhite > 0)
                    {
                        Data.timeValuePlayerWhite -= Time.deltaTime;
                    }
                    if (Data.hod == ColorPlayer.Black && Data.timeValuePlayerBlack > 0)
                    {
                        Data.timeValuePlayerBlack -= Time.deltaTime;
                    }
                }
				// Если время вышло, то не даём сходить вообще, выводим надпись о том, кто победил
				if ((Data.hod == ColorPlayer.White && Data.timeValuePlayerWhite <= 0 && Data.timeValuePlayerWhite != 0)
                    || (Data.hod == ColorPlayer.Black && Data.timeValuePlayerBlack <= 0 && Data.timeValuePlayerBlack != 0))
                    {
                        // The loser named in the text is the side whose turn it is.
                        message.Text = "Время вышло, проиграл: " + ((Data.hod == ColorPlayer.White) ? "Белый" : "Черный");
                        message.Button = MessageButton.Ok;
                        Controls.AddMessage(message);
                        Data.state = State.Pause;
                        Data.statePause = StatePause.TimeOut;
					}

                // A quest with a non-zero step limit is lost once Data.stepGame reaches the limit;
                // a limit of 0 turns the check off.
                if (Data.typeGame == TypeGame.Quest && Data.maxStepQuest != 0 && Data.maxStepQuest <= Data.stepGame)
                {
                    Controls.AddMessage(Data.GetMessageBoxEndGame(RezultGame.Lose));
                    Data.state = State.Pause;
                    Data.statePause = StatePause.QuestLose;
                }

				// Idle variation: for animated figures not already playing Idle or IdleSelect,
				// TimeAnimation grows each frame. Once it reaches MaxTimeAnimation, the matching
				// idle clip is started with a 0.5 argument and a new threshold between 3 and 7
				// seconds is drawn.
				for (int i = 0; i < Data.figures.Count; i++)
				{
					if (Data.figures[i].Obj.animation != null &&
						!Data.figures[i].Obj.animation.IsPlaying(Data.GetNameAnimation(Data.figures[i], TypeAnimation.Idle)) &&
						!Data.figures[i].Obj.animation.IsPlaying(Data.GetNameAnimation(Data.figures[i], TypeAnimation.IdleSelect)))
					{
						if (Data.figures[i].TimeAnimation >= Data.figures[i].MaxTimeAnimation)
						{
							// The selected figure gets IdleSelect instead of Idle, so it keeps its
							// selected look.
							if (Data.selectFigure != Data.figures[i])
							{
								Data.StartAnimationFigure(Data.figures[i], Data.GetNameAnimation(Data.figures[i], TypeAnimation.Idle), 0.5f);
							}
							else
							{
								Data.StartAnimationFigure(Data.figures[i], Data.GetNameAnimation(Data.figures[i], TypeAnimation.IdleSelect), 0.5f);
							}
							Data.figures[i].MaxTimeAnimation = UnityEngine.Random.Range(3.0f, 7.0f);
						}
						Data.figures[i].TimeAnimation += Time.deltaTime;
					}
				}
                // Запуск раздельлчиного потока в ИИ
                if (Data.moveAI)
                {
                    // Data.moveAI requests an AI reply and is cleared at once, so only one worker
                    // starts per request. StartAI reads the start and end fields that Move wrote
                    // before the request.
                    startAI = new Thread(StartAI);
                    startAI.Start();
                    Data.moveAI = false;
                }
                // Applies the AI move on the main thread once no worker is running and a
                // non-default move is stored. The result fields are read only here, after the
                // thread has finished writing them.
                if ((startAI == null || startAI.ThreadState == ThreadState.Stopped) && (!startCellAIHod.Equals(new Point()) || !endCellAIHod.Equals(new Point())))
                {
                    print(startCellAIHod.x + "; " + startCellAIHod.y + "; " + endCellAIHod.x + "; " + endCellAIHod.y);
                    // If the source cell is empty, the move is skipped and only a log line is
                    // written.
                    if (Data.cells[startCellAIHod.x, startCellAIHod.y].figure != null)
                    {
                        
                        Data.cells[startCellAIHod.x, startCellAIHod.y].figure.Moving(Data.cells[endCellAIHod.x, endCellAIHod.y]);
                    }
                    else
                    {
                        UnityEngine.Debug.Log("БАГ!!!!!!");
                    }
                    // Logs both boards after the AI move so that any drift between the display and
                    // the AI shows up.
                    sbBoardLog.AppendLine("***** Текущие доски *****");
                    sbBoardLog.AppendLine("** Основная доска **");
                    sbBoardLog.AppendLine(GetDataBoard());
                    sbBoardLog.AppendLine("** Доска ИИ **");
                    sbBoardLog.AppendLine(ai.GetBoard());
                    UnityEngine.Debug.Log(sbBoardLog.ToString());
                    sbBoardLog = new System.Text.StringBuilder();
                    // Resetting both fields to the default Point marks the move as used so it is
                    // not applied again next frame.
                    startCellAIHod = new Point();
                    endCellAIHod = new Point();
                    // Izmena and Quest copy the board from Data into the AI after each applied
                    // move; Izmena also rebuilds the AI before the copy.
                    if (Data.typeGame == TypeGame.Izmena || Data.typeGame == TypeGame.Quest)
                    {
                        if (Data.typeGame == TypeGame.Izmena)
                        {
                            ai = new AlgorithmicAI(EpicChessAI.ChessBoard.EPlayerColor.White, EBoardEvaluation.Izmena, Data.lvlAI);
                        }
                        ai.SetBoard(Data.ConvertBoard());
                        sbBoardLog.AppendLine("***** Синхронизация досок *****");
                        sbBoardLog.AppendLine("Основная доска");
                        sbBoardLog.AppendLine(GetDataBoard());
                        sbBoardLog.AppendLine("Доска ИИ");
                        sbBoardLog.AppendLine(ai.GetBoard());
                        UnityEngine.Debug.Log(sbBoardLog.ToString());
                        sbBoardLog = new System.Text.StringBuilder();
                    }
                }

                // While the worker runs, Update returns here, so no human input is read and the
                // other switch cases are not reached.
                if (startAI != null)
                {
                    if (startAI.ThreadState != ThreadState.Stopped)
                        return;
                }

				// Offline, the mode decides the input pair; Education limits input according to
				// Data.educationAllowedSelect.
				if (!Data.networking)
				{
                    if (Data.typeGame != TypeGame.Education)
                    {
                        if (Data.typeGame != TypeGame.Chapaev)
                        {
                            SelectedFigure();
                            Move();
                        }
                        else
                        {
                            SelectedFigureChapaev();
                            MoveChapaev();
                        }
                    }
                    else
                    {
                        // With 'a', the lesson's figure is selected without any click.
                        if (Data.educationAllowedSelect == 'a')
                        {
                            Data.selectFigure = Data.educationFigureAllowedSelect;
                        }
                        // With 'u', the allowed figure's cell is highlighted while nothing is
                        // selected, the player may click, and any selection other than the allowed
                        // figure is dropped.
                        if (Data.educationAllowedSelect == 'u')
                        {
                            if (Data.selectFigure == null && Data.educationFigureAllowedSelect != null)
                            {
                                resolutionMove.AddResolutionCell(Data.educationFigureAllowedSelect.Cell);
                            }
                            SelectedFigure();
                            if (Data.selectFigure != Data.educationFigureAllowedSelect)
                                Data.selectFigure = null;
                        }
                        // Move still checks Data.educationCellAllowedMove; afterwards the lesson
                        // checks whether its step was completed.
                        Move();
                        Data.CheckCompliteEducation();
                    }
				}
                else if (!PhotonServer.Instance.player.Viewer && Data.hod == PhotonServer.Instance.player.Color)
				{
					SelectedFigure();
					Move();
				}
				break;

			// Menu, PawnEndCell and Pause do nothing here; OnGUI handles their input.
			case State.Menu:
				break;

			case State.PawnEndCell:
				break;

			case State.Pause:
				break;

			case State.Animation:

			// Returns to Game once every figure's sequence is empty, using the same scan as above,
			// so an empty figure list keeps the Animation state.
			animationsEnded = false;

			foreach (var figure in Data.figures)
			{
				if (figure.AnimationSequence.GetCount() == 0)
					animationsEnded = true;
				else
				{
					animationsEnded = false;
					break;
				}
			}

			if (animationsEnded)
				Data.state = State.Game;

			break;
		}
	}

	/// <summary>
	/// The body runs at most once per call, once more than a second has built up. Subtracting 1
	/// keeps the remainder, so 1.3 leaves 0.3 instead of dropping time.
	/// </summary>
	void FixedUpdate()
	{
		if (timeUpdateHistory > 1)
		{
			// Rebuilds the history and captured-count texts that OnGUI draws for both colors.
			Data.GetHistory(ColorPlayer.White);
			Data.GetHistory(ColorPlayer.Black);
			Data.GetKolFigureDistroy(ColorPlayer.White);
			Data.GetKolFigureDistroy(ColorPlayer.Black);

			// The presence of the Shadow key, not its value, turns hard shadows on; the light is
			// found by name each time.
			if (PlayerPrefs.HasKey("Shadow"))
				GameObject.Find("Directional light").light.shadows = LightShadows.Hard;
			else
				GameObject.Find("Directional light").light.shadows = LightShadows.None;

			// Brightness is stored as a percentage, and the default 50 gives an intensity of 0.5.
			GameObject.Find("Directional light").light.intensity = PlayerPrefs.GetInt("Brightness", 50) / 100.0f;

			// Highlights are redrawn here as well, so they follow any change made during the last
			// second.
			ResolutionMove.UpdateBackLight();

			timeUpdateHistory -= 1;
		}
	}

	/// <summary>
	/// Immediate-mode GUI that Unity may call several times per frame. Each rectangle is a fraction
	/// of Screen.width or Screen.height, so the layout scales with resolution. Buttons here change
	/// Data.state, which Update then follows.
	/// </summary>
	void OnGUI()
	{
		GUIDrawTexture.GUIDraw(new Rect(0, 0, Screen.width, Screen.height / 29.85f), "Interface/Game/WhiteBar");
		GUIDrawTexture.GUIDraw(new Rect(Screen.width / 2.249268f, 0,Screen.width / 9,Screen.height / 10.47368f), "Interface/Game/WhiteBarTimer");
		GUIDrawTexture.GUIDraw(new Rect(Screen.width / 2.249268f, 0, Screen.width / 9, Screen.height / 10.47368f), "Interface/Game/WhiteBarTimerLoad");
        GUIDrawTexture.GUIDraw(new Rect(Screen.width / 3.151815f, Screen.height / 1.059074f, Screen.width / 2.652778f, Screen.height / 17.97368f), "Interface/Game/DownBar");

        // The check banner shows only when check is set and neither mate nor stalemate is.
        if (Data.shah && !Data.mat && !Data.pat)
        {
            GUIDrawTexture.GUIDraw(new Rect(Screen.width/2.487310f, Screen.height / 8.831192f, Screen.width/5.384615f, Screen.height / 18.88636f), "Interface/ChangePawn/Background");
            GUILabel.GUIDraw(new Rect(Screen.width / 2.487310f, Screen.height / 8.431192f, Screen.width / 5.384615f, Screen.height / 20.88636f), Data.GetText("Shah"), TextAnchor.MiddleCenter, "Bold", 0.7f);
        }

		// Online, the chat and each room player's panel are drawn; the player loop is skipped
		// while there is no room.
		if (Data.networking)
		{
			PhotonServer.Instance.chat.OnGUI();
			if (PhotonServer.Instance.room != null)
			{
				foreach (Player player in PhotonServer.Instance.room.Players)
				{
					player.GUIDraw();
				}
			}
		}

		// The top label shows whose turn it is; below it appear the mover's seconds, truncated by
		// the int cast, or for quests (maxStepQuest - stepGame) / 2, so 10 and 4 give 3.
		if (Data.hod == ColorPlayer.White)
		{
			GUILabel.GUIDraw(new Rect(Screen.width / 2.146067f, 0, Screen.width / 14.4697f, Screen.height / 31.42105f), Data.GetText("HodWhite"), TextAnchor.MiddleCenter, "Reg", 0.7f);
            if (Data.typeGame != TypeGame.Education)
            {
                if (Data.typeGame != TypeGame.Quest)
                    GUILabel.GUIDraw(new Rect(Screen.width / 2.0671f, Screen.height / 31.42105f, Screen.width / 29.84375f, Screen.height / 25.95652f), "" + (int)Data.timeValuePlayerWhite, TextAnchor.MiddleCenter, "Reg", 0.8f);
                else
                    GUILabel.GUIDraw(new Rect(Screen.width / 2.0671f, Screen.height / 31.42105f, Screen.width / 29.84375f, Screen.height / 25.95652f), "" + ((Data.maxStepQuest - Data.stepGame) / 2), TextAnchor.MiddleCenter, "Reg", 0.8f);
            }
		}
		if (Data.hod == ColorPlayer.Black)
		{
			GUILabel.GUIDraw(new Rect(Screen.width / 2.146067f, 0, Screen.width / 14.4697f, Screen.height / 31.42105f), Data.GetText("HodBlack"), TextAnchor.MiddleCenter, "Reg", 0.7f);
            if (Data.typeGame != TypeGame.Education)
            {
                if (Data.typeGame != TypeGame.Quest)
                    GUILabel.GUIDraw(new Rect(Screen.width / 2.0671f, Screen.height / 31.42105f, Screen.width / 29.84375f, Screen.height / 25.95652f), "" + (int)Data.timeValuePlayerBlack, TextAnchor.MiddleCenter, "Reg", 0.8f);
                else 
                    GUILabel.GUIDraw(new Rect(Screen.width / 2.0671f, Screen.height / 31.42105f, Screen.width / 29.84375f, Screen.height / 25.95652f), "" + ((Data.maxStepQuest - Data.stepGame) / 2), TextAnchor.MiddleCenter, "Reg", 0.8f);
            }
		}

		// Red has its own label and clock and no quest branch.
		if (Data.hod == ColorPlayer.Red)
		{
			GUILabel.GUIDraw(new Rect(Screen.width / 2.146067f, 0, Screen.width / 14.4697f, Screen.height / 31.42105f), Data.GetText("HodRed"), TextAnchor.MiddleCenter, "Reg", 0.7f);
            if (Data.typeGame != TypeGame.Education)
            {
                GUILabel.GUIDraw(new Rect(Screen.width / 2.0671f, Screen.height / 31.42105f, Screen.width / 29.84375f, Screen.height / 25.95652f), "" + (int)Data.timeValuePlayerRed, TextAnchor.MiddleCenter, "Reg", 0.8f);
            }
		}

        // Menu pauses into the in-game menu drawn by the Menu pause case.
        if (GUIButton.GUIDraw(new Rect(Screen.width / 2.778016f + Screen.width/6.846154f, Screen.height / 1.060391f, Screen.width / 6.846154f, Screen.height / 17.55882f), "ButtonRight", Data.GetText("Menu"), "Reg", new Rect(Screen.width / 2.778016f + Screen.width / 6.846154f, Screen.height / 1.060391f, Screen.width / 7.846154f, Screen.height / 17.55882f)))
        {
            Data.state = State.Pause;
            Data.statePause = StatePause.Menu;
		}
        
        // Information pauses and queues the information box, which the Information pause case
        // draws and closes.
        if (GUIButton.GUIDraw(new Rect(Screen.width / 2.778016f, Screen.height / 1.060391f, Screen.width / 6.846154f, Screen.height / 17.55882f), "ButtonLeft", Data.GetText("Information/Information"), "Reg", new Rect(Screen.width / 2.578016f, Screen.height / 1.060391f, Screen.width / 8.846154f, Screen.height / 17.55882f)))
		{
			Data.state = State.Pause;
			Data.statePause = StatePause.Information;
            Controls.AddMessage(Data.GetMessageBoxInformation());
        }

        if (Data.typeGame != TypeGame.Education)
        {
            // History panels appear outside Quest, Triple and Education. Offline, White is on the
            // left; online, the local player's color is on the left and the opponent's on the
            // right.
            if (Data.typeGame != TypeGame.Quest && Data.typeGame != TypeGame.Triple)
            {
                if (!Data.networking)
                {
                    #region Два квадратика в режиме оффлайн
                    GUIDrawTexture.GUIDraw(new Rect(Screen.width / 63.66667f, Screen.height / 2.816038f, Screen.width / 7.290076f, Screen.height / 3.093264f), "Interface/Game/HistoryHod");
                    GUIRichLabel.GUIDraw(new Rect(Screen.width / 39.79167f, Screen.height / 2.641593f, Screen.width / 8.451327f, Screen.height / 4.814516f), Data.historyWhite, (int)(Screen.height / 4.814516f / 10.0f), TextAnchor.UpperCenter);
                    GUIRichLabel.GUIDraw(new Rect(Screen.width / 39.79167f, Screen.height / 1.717886f, Screen.width / 8.451327f, Screen.height / 16.58333f), Data.kolFigureDestWhite, (int)(Screen.height / 12.18367f / 4.0f), TextAnchor.MiddleCenter);

                    GUIDrawTexture.GUIDraw(new Rect(Screen.width - Screen.width / 63.66667f - Screen.width / 7.290076f, Screen.height / 2.816038f, Screen.width / 7.290076f, Screen.height / 3.093264f), "Interface/Game/HistoryHod");
                    GUIRichLabel.GUIDraw(new Rect(Screen.width - Screen.width / 39.79167f - Screen.width / 8.451327f, Screen.height / 2.641593f, Screen.width / 8.451327f, Screen.height / 4.814516f), Data.historyBlack, (int)(Screen.height / 4.814516f / 10.0f), TextAnchor.UpperCenter);
                    GUIRichLabel.GUIDraw(new Rect(Screen.width - Screen.width / 39.79167f - Screen.width / 7.290076f, Screen.height / 1.717886f, Screen.width / 6.496599f, Screen.height / 16.58333f), Data.kolFigureDestBlack, (int)(Screen.height / 12.18367f / 4.0f), TextAnchor.MiddleCenter);
                    #endregion
                }
                else if (PhotonServer.Instance.player != null)
                {
                    if (PhotonServer.Instance.player.Color == ColorPlayer.White)
                    {
                        #region Два квадрата в режиме online, если за белых
                        GUIDrawTexture.GUIDraw(new Rect(Screen.width / 63.66667f, Screen.height / 2.816038f, Screen.width / 7.290076f, Screen.height / 3.093264f), "Interface/Game/HistoryHod");
                        GUIRichLabel.GUIDraw(new Rect(Screen.width / 39.79167f, Screen.height / 2.641593f, Screen.width / 8.451327f, Screen.height / 4.814516f), Data.historyWhite, (int)(Screen.height / 4.814516f / 10.0f), TextAnchor.UpperCenter);
                        GUIRichLabel.GUIDraw(new Rect(Screen.width / 39.79167f, Screen.height / 1.717886f, Screen.width / 8.451327f, Screen.height / 16.58333f), Data.kolFigureDestWhite, (int)(Screen.height / 12.18367f / 4.0f), TextAnchor.MiddleCenter);

                        GUIDrawTexture.GUIDraw(new Rect(Screen.width - Screen.width / 63.66667f - Screen.width / 7.290076f, Screen.height / 2.816038f, Screen.width / 7.290076f, Screen.height / 3.093264f), "Interface/Game/HistoryHod");
                        GUIRichLabel.GUIDraw(new Rect(Screen.width - Screen.width / 39.79167f - Screen.width / 8.451327f, Screen.height / 2.641593f, Screen.width / 8.451327f, Screen.height / 4.814516f), Data.historyBlack, (int)(Screen.height / 4.814516f / 10.0f), TextAnchor.UpperCenter);
                        GUIRichLabel.GUIDraw(new Rect(Screen.width - Screen.width / 39.79167f - Screen.width / 7.290076f, Screen.height / 1.717886f, Screen.width / 6.496599f, Screen.height / 16.58333f), Data.kolFigureDestBlack, (int)(Screen.height / 12.18367f / 4.0f), TextAnchor.MiddleCenter);
                        #endregion
                    }
                    else
                    {
                        #region Два квадрата в режиме online, если за чёрных
                        GUIDrawTexture.GUIDraw(new Rect(Screen.width / 63.66667f, Screen.height / 2.816038f, Screen.width / 7.290076f, Screen.height / 3.093264f), "Interface/Game/HistoryHod");
                        GUIRichLabel.GUIDraw(new Rect(Screen.width / 39.79167f, Screen.height / 2.641593f, Screen.width / 8.451327f, Screen.height / 4.814516f), Data.historyBlack, (int)(Screen.height / 4.814516f / 10.0f), TextAnchor.UpperCenter);
                        GUIRichLabel.GUIDraw(new Rect(Screen.width / 39.79167f, Screen.height / 1.717886f, Screen.width / 8.451327f, Screen.height / 16.58333f), Data.kolFigureDestBlack, (int)(Screen.height / 12.18367f / 4.0f), TextAnchor.MiddleCenter);

                        GUIDrawTexture.GUIDraw(new Rect(Screen.width - Screen.width / 63.66667f - Screen.width / 7.290076f, Screen.height / 2.816038f, Screen.width / 7.290076f, Screen.height / 3.093264f), "Interface/Game/HistoryHod");
                        GUIRichLabel.GUIDraw(new Rect(Screen.width - Screen.width / 39.79167f - Screen.width / 8.451327f, Screen.height / 2.641593f, Screen.width / 8.451327f, Screen.height / 4.814516f), Data.historyWhite, (int)(Screen.height / 4.814516f / 10.0f), TextAnchor.UpperCenter);
                        GUIRichLabel.GUIDraw(new Rect(Screen.width - Screen.width / 39.79167f - Screen.width / 7.290076f, Screen.height / 1.717886f, Screen.width / 6.496599f, Screen.height / 16.58333f), Data.kolFigureDestWhite, (int)(Screen.height / 12.18367f / 4.0f), TextAnchor.MiddleCenter);
                        #endregion
                    }
                }
            }
        }
        else 
        {
            // Education shows the step text and back and forward buttons; forward appears only
            // after the current step is complete and a next step exists.
            GUI.Box(new Rect(0, 100, 300, Screen.height - 300), Data.stepSpecification);
            if (Data.educationExistBackStep && GUIButton.GUIDraw(new Rect(50, Screen.height - 190, 50, 25), "<-"))
            {
                Data.StepEducation--;
            }
            if (Data.educationStepComplite && Data.educationExistNextStep && GUIButton.GUIDraw(new Rect(110, Screen.height - 190, 50, 25), "->"))
            {
                Data.StepEducation++;
            }

        }

		switch (Data.state)
		{
			case State.Game:
				// Визуализируем текст, пока ИИ думает, надпись в середине сверху
				if (startAI != null)
				{
						if (startAI.ThreadState != ThreadState.Stopped)
							GUI.Box(new Rect(Screen.width / 2 - (150), 150, 300, 25), Data.GetText("AIThing"));
				}
				// Отображаем кнопку "Отменить ход", так что данная кнопка активна только тогда, когда играем против ИИ
				if (Data.AIEnabled && Data.history.Count > 0)
                    if (Data.hod == ColorPlayer.White)
                    {
                        if (GUIButton.GUIDraw(new Rect(Screen.width/350, Screen.height - Screen.height/24, Screen.width/6, Screen.height/25), "StepBack", Data.GetText("StepBack"), "Bold"))
                        {
                            Data.ReturnStep();
                        }
                    }
				break;

			case State.Menu:
				break;

			case State.PawnEndCell:
                // With the AI enabled and White to move, the pawn becomes a queen at once; the
                // picker below is still drawn during this call.
                if (Data.AIEnabled && Data.hod == ColorPlayer.White)
                    Data.ChangePawn(pawnEndCell, TypeFigur.Queen);
                GUIDrawTexture.GUIDraw(new Rect(Screen.width / 4.188597f, Screen.height / 3.392045f, Screen.width / 1.781716f, Screen.height / 2.829384f), "Interface/ChangePawn/Background");
				GUILabel.GUIDraw(new Rect(Screen.width / 4.188597f, Screen.height / 3.372881f, Screen.width / 1.791745f, Screen.height / 11.26415f), Data.GetText("Figure/ChangePawn"), TextAnchor.MiddleCenter, "Bold", 0.9f);

				GUILabel.GUIDraw(new Rect(Screen.width / 3.745098f, Screen.height / 1.756441f, Screen.width / 9.362745f, Screen.height / 15), Data.GetText("Figure/Type/Rook"), TextAnchor.MiddleCenter, "Bold");
				GUILabel.GUIDraw(new Rect(Screen.width / 2.519789f, Screen.height / 1.756441f, Screen.width / 9.362745f, Screen.height / 15), Data.GetText("Figure/Type/Knight"), TextAnchor.MiddleCenter, "Bold");
				GUILabel.GUIDraw(new Rect(Screen.width / 1.898608f, Screen.height / 1.756441f, Screen.width / 9.362745f, Screen.height / 15), Data.GetText("Figure/Type/Bishop"), TextAnchor.MiddleCenter, "Bold");
				GUILabel.GUIDraw(new Rect(Screen.width / 1.525559f, Screen.height / 1.756441f, Screen.width / 9.362745f, Screen.height / 15), Data.GetText("Figure/Type/Queen"), TextAnchor.MiddleCenter, "Bold");
				// Each button promotes the stored pawnEndCell to the type written on it.
				if (GUIButton.GUIDraw(new Rect(Screen.width / 3.745098f, Screen.height / 2.417004f, Screen.width / 9.362745f, Screen.height / 6.030303f), "Rook"))
				{
					Data.ChangePawn(pawnEndCell, TypeFigur.Rook);
				}
				if (GUIButton.GUIDraw(new Rect(Screen.width / 2.519789f, Screen.height / 2.417004f, Screen.width / 9.362745f, Screen.height / 6.030303f), "Knight"))
				{
					Data.ChangePawn(pawnEndCell, TypeFigur.Knight);
				}
				if (GUIButton.GUIDraw(new Rect(Screen.width / 1.898608f, Screen.height / 2.417004f, Screen.width / 9.362745f, Screen.height / 6.030303f), "Bishop"))
				{
					Data.ChangePawn(pawnEndCell, TypeFigur.Bishop);
				}
				if (GUIButton.GUIDraw(new Rect(Screen.width / 1.525559f, Screen.height / 2.417004f, Screen.width / 9.362745f, Screen.height / 6.030303f), "Queen"))
				{
					Data.ChangePawn(pawnEndCell, TypeFigur.Queen);
				}
				break;

			case State.Pause:

				switch (Data.statePause)
				{
					// Ok outside quests leaves the network room and returns to the menu; in quests
					// it loads the next quest unless the NextQuest preference is -1. Cancel exits
					// to the menu.
					case StatePause.MatPat:
                        if (Controls.currentMessageBox != null)
                        {
                            MessageButtonRezult result = Controls.currentMessageBox.GUIDraw();

                            if (result == MessageButtonRezult.Ok)
                            {
                                if (Data.typeGame != TypeGame.Quest)
                                {
                                    PhotonServer.Instance.exitGame = PhotonCommon.ExitGame.EnemyLeft;
                                    PhotonServer.Instance.LeaveRoom();
                                    Controls.RemoveMessage();
                                    Data.ExitToMenu();
                                    PhotonServer.Instance.started = false;
                                }
                                else
                                {
                                    if (PlayerPrefs.GetInt("NextQuest") != -1)
                                    {
                                        Controls.RemoveMessage();
                                        // After a quest reload, the pending AI move is cleared and
                                        // the AI board is copied again, as in the retry and
                                        // Restart paths.
                                        Data.ReadQuest();
                                        Data.QuestReload();
                                        startCellAIHod = new Point();
                                        endCellAIHod = new Point();
                                        ai.SetBoard(Data.ConvertBoard());
                                    }
                                    else
                                    {
                                        Controls.RemoveMessage();
                                        Data.ExitToMenu();
                                    }
                                }
                            }

                            if (result == MessageButtonRezult.Cancel)
                            {
                                Controls.RemoveMessage();
                                PhotonServer.Instance.started = false;
                                Data.ExitToMenu();
                            }
                        }
                        break;
                    // Ok replays the same quest from its stored board; Cancel returns to the menu.
                    case StatePause.QuestLose:
                        if (Controls.currentMessageBox != null)
                        {
                            MessageButtonRezult result = Controls.currentMessageBox.GUIDraw();
                            if (result == MessageButtonRezult.Ok)
                            {
                                // играем заново;
                                Controls.RemoveMessage();
                                Data.QuestReload();
                                startCellAIHod = new Point();
                                endCellAIHod = new Point();
                                ai.SetBoard(Data.ConvertBoard());
                            }
                            if (result == MessageButtonRezult.Cancel)
                            {
                                Controls.RemoveMessage();
                                Data.ExitToMenu();
                            }
                        }
                        break;
                    case StatePause.QuestWin:
                        break;
                    // The timeout notice offers only Ok, which exits to the menu.
                    case StatePause.TimeOut:
                        if (Controls.currentMessageBox != null)
                        {
                            MessageButtonRezult result = Controls.currentMessageBox.GUIDraw();
                            if (result == MessageButtonRezult.Ok)
                            {
                                Controls.RemoveMessage();
                                Data.ExitToMenu();
                            }
                        }
                        break;

					// Full-screen pause menu; its Sound label reads No while the Sound key exists.
					case StatePause.Menu:
						
                        GUIDrawTexture.GUIDraw(new Rect(0, 0, Screen.width, Screen.height), "Interface/MenuGame/Fon");
                        GUIDrawTexture.GUIDraw(new Rect(Screen.width / 2.682584f, Screen.height / 3.335196f, Screen.width / 3.866397f, Screen.height / 1.938312f), "Interface/MenuGame/Background");
                        GUILabel.GUIDraw(new Rect(Screen.width / 2.623626f, Screen.height / 3.15873f, Screen.width / 4.04661f, Screen.height / 11.26415f), Data.GetText("Menu"), TextAnchor.MiddleCenter, "Bold");
                        GUILabel.GUIDraw(new Rect(Screen.width / 1.868885f, Screen.height / 1.686441f, Screen.width / 16.18644f, Screen.height / 13.56818f), (PlayerPrefs.HasKey("Sound")) ? Data.GetText("No") : Data.GetText("Yes") , TextAnchor.MiddleCenter, "Bold");

                        if (GUIButton.GUIDraw(new Rect(Screen.width / 2.417722f, Screen.height / 2.4875f, Screen.width / 5.684524f, Screen.height / 13.56818f), "Continue", Data.GetText("Continue"), "Reg"))
	                    {
		                    // Continue resumes play and leaves Data.statePause unchanged.
		                    Data.state = State.Game;
	                    }

                        if (!Data.networking)
                        {
                            if (Data.typeGame != TypeGame.Quest)
                            {
                                // Offline games outside quests can swap the figure set: Classic
                                // becomes Knight and any other value becomes Classic, then
                                // highlights are refreshed for the new models.
                                if (GUIButton.GUIDraw(new Rect(Screen.width / 2.417722f, Screen.height / 1.944625f, Screen.width / 5.684524f, Screen.height / 13.56818f), "ChangeSetFigure", Data.GetText("ChangeFigure"), "Reg"))
                                {
                                    Data.LoadFigureNewSet((PlayerPrefs.GetString("SetFigure") == "Classic") ? "Knight" : "Classic");
                                    ResolutionMove.UpdateBackLight();
                                }
                            }
                            else if (GUIButton.GUIDraw(new Rect(Screen.width / 2.417722f, Screen.height / 1.944625f, Screen.width / 5.684524f, Screen.height / 13.56818f), "Restart", Data.GetText("Restart"), "Reg"))
                                {
                                    // Restart reloads the quest and resets the AI in the same way
                                    // as after a lost quest.
                                    Data.QuestReload();
                                    startCellAIHod = new Point();
                                    endCellAIHod = new Point();
                                    ai.SetBoard(Data.ConvertBoard());
                                }
                        }
                        else if (!PhotonServer.Instance.player.Viewer)
                        {
                            // Online players who are not viewers can offer a draw, which sends 0
                            // and resumes play.
                            if (GUIButton.GUIDraw(new Rect(Screen.width / 2.417722f, Screen.height / 1.944625f, Screen.width / 5.684524f, Screen.height / 13.56818f), "Draw", Data.GetText("Draw"), "Reg"))
                            {
                                PhotonServer.Instance.OfferDraw(0);
                                Data.state = State.Game;
                            }
                        }

                        if (GUIButton.GUIDraw(new Rect(Screen.width / 2.417722f, Screen.height / 1.696023f, Screen.width / 8.162394f, Screen.height / 13.56818f), "Sound", Data.GetText("Sound"), "Reg"))
	                    {
		                    // Toggles by adding or deleting the Sound key; the stored value itself
		                    // is not read here.
		                    if (!PlayerPrefs.HasKey("Sound"))
                                PlayerPrefs.SetInt("Sound", 0);
		                    else
			                    PlayerPrefs.DeleteKey("Sound");
	                    }

                        if (GUIButton.GUIDraw(new Rect(Screen.width / 2.417722f, Screen.height / 1.435096f, Screen.width / 5.684524f, Screen.height / 13.56818f), "ExitMenu", Data.GetText("Exit"), "Reg"))
	                    {
                            // Exit leaves the room and returns to the menu in every mode.
                            PhotonServer.Instance.exitGame = PhotonCommon.ExitGame.EnemyLeft;
		                    PhotonServer.Instance.LeaveRoom();
		                    Data.ExitToMenu();
		                    PhotonServer.Instance.started = false;
	                    }
						break;

					case StatePause.Information:

                        if (Controls.currentMessageBox != null)
                        {
                            Controls.currentMessageBox.GUIDraw();
                            // The box closes and play resumes when its child named ButtonYes
                            // reports Clicker.
                            if (Controls.currentMessageBox.Container.childs.Find(n => n.Name == "ButtonYes").Clicker)
                            {
                                Data.state = State.Game;
                                Controls.RemoveMessage();
                            }
                        }
						break;

                    // Incoming draw offer: Yes sends 1 and leaves the state as it is, while No
                    // sends 2 and resumes play.
                    case StatePause.OfferDraw:
                        GUIDrawTexture.GUIDraw(new Rect(Screen.width / 2 - (Screen.width / 1.977226f) / 2.0f, Screen.height / 2 - (Screen.height / 3.262295f) / 2.0f, Screen.width / 1.977226f, Screen.height / 3.262295f), "Interface/WindowEndGame/Background");
                        GUILabel.GUIDraw(new Rect(Screen.width / 2 - (Screen.width / 1.977226f) / 2.0f, Screen.height / 2 - (Screen.height / 3.262295f) / 2.0f, Screen.width / 1.989583f, Screen.height / 12.70213f), Data.GetText("Draw"), new Color32(194, 152, 79, 255), TextAnchor.MiddleCenter, "Bold");
                        GUIRichLabel.GUIDraw(new Rect(Screen.width / 2 - (Screen.width / 1.977226f) / 2.0f + Screen.width / 238.75f, Screen.height / 2 - (Screen.height / 3.262295f) / 2.0f + Screen.height / 11.94f, Screen.width / 2.010526f, Screen.height / 9.184615f), Data.GetText("OfferDraw"), (int)(Screen.height / 9.184615f / 3.0f), TextAnchor.MiddleCenter);
                        if (GUIButton.GUIDraw(new Rect(Screen.width / 2 - (Screen.width / 1.977226f) / 2.0f + Screen.width / 6.773050f - Screen.width / 6.591346f / 1.9f, Screen.height / 2 - (Screen.height / 3.262295f) / 2.0f + Screen.height / 4.933884f, Screen.width / 6.591346f, Screen.height / 15.30769f), "ButtonYes", Data.GetText("Yes"), "Reg"))
                            PhotonServer.Instance.OfferDraw(1);
                        if (GUIButton.GUIDraw(new Rect(Screen.width / 2 - (Screen.width / 1.977226f) / 2.0f + Screen.width / 6.773050f + Screen.width / 6.591346f / 1.9f, Screen.height / 2 - (Screen.height / 3.262295f) / 2.0f + Screen.height / 4.933884f, Screen.width / 6.591346f, Screen.height / 15.30769f), "ButtonNo", Data.GetText("No"), "Reg"))
                        {
                            PhotonServer.Instance.OfferDraw(2);
                            Data.state = State.Game;
                        }
                        break;

				}

                // A profile box can be drawn during any pause; its child named Exit closes it and
                // resumes play.
                if (Data.showProfile && Controls.currentMessageBox != null)
                {
                    Controls.currentMessageBox.GUIDraw();
                    if (Controls.currentMessageBox.Container.childs.Find(n => n.Name == "Exit").Clicker)
                    {
                        Data.showProfile = false;
                        Data.state = State.Game;
                        Controls.RemoveMessage();
                    }
                }

				break;
		}
	}

	/// <summary>
	/// Two-phase selection: pressing on an own figure or its cell stores it as tempSelectFigure and
	/// plays IdleSelect, and releasing over the same figure commits it as Data.selectFigure. Hits
	/// on the other side's pieces return at once.
	/// </summary>
	void SelectedFigure()
	{
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			if (Physics.Raycast(ray, out hit))
			{
				Figure figure = Data.GetFigure(hit.collider.gameObject);
				if (figure != null)
				{
					if (figure.Color != Data.hod) return;
					if (Input.GetMouseButtonDown(0))
					{
						ActivateSelectFigure(figure);
					}
					else if (Input.GetMouseButtonUp(0) && figure == Data.tempSelectFigure)
					{
						// The previously selected figure is switched back to Idle before it is
						// replaced.
						if (Data.selectFigure != null && figure != Data.selectFigure)
						{
							Data.StartAnimationFigure(Data.selectFigure, Data.GetNameAnimation(Data.selectFigure, TypeAnimation.Idle));
						}
						Data.selectFigure = figure;
                        // The square is sent as the byte x * 8 + y, so cell (3, 4) becomes 28.
                        if (Data.networking) PhotonServer.Instance.SelectFigure((byte)(figure.Cell.point.x * 8 + figure.Cell.point.y));
					}
				}
				else
				{
					// When no figure was hit, the cell under the cursor is used, selecting the own
					// figure standing on it.
					Cell cell = Data.GetCell(hit.collider.gameObject);
					if (cell == null || cell.figure == null || cell.figure.Color != Data.hod)
						return;
					if (Input.GetMouseButtonDown(0))
					{
						ActivateSelectFigure(cell.figure);
					}
					else if (Input.GetMouseButtonUp(0) && cell.figure == Data.tempSelectFigure)
					{
						if (Data.selectFigure != null && Data.tempSelectFigure != Data.selectFigure)
						{
							Data.StartAnimationFigure(Data.selectFigure, Data.GetNameAnimation(Data.selectFigure, TypeAnimation.Idle));
						}
						Data.selectFigure = cell.figure;
                        if (Data.networking) PhotonServer.Instance.SelectFigure((byte)(cell.point.x * 8 + cell.point.y));
					}
				}
			}
		}
	}

	/// <summary>
	/// Chapaev selects on press only, without the temporary selection or animations, and only
	/// figures of the side to move.
	/// </summary>
	void SelectedFigureChapaev()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			Figure figure = Data.GetFigure(hit.collider.gameObject);
			if (figure != null)
			{
				if (figure.Color != Data.hod) return;
				if (Input.GetMouseButtonDown(0))
				{
					Data.selectFigure = figure;
				}
			}
		}
	}

	/// <summary>
	/// On a press while a figure is selected, finds the target cell, rejects cells outside the
	/// lesson list in Education, records the move for the AI and performs it.
	/// </summary>
	void Move()
	{
		if (Input.GetMouseButtonDown(0) && Data.selectFigure != null)
		{
			Cell cell = ClickCell();
			if (cell == null) return;
            if (Data.typeGame == TypeGame.Education && !Data.educationCellAllowedMove.Contains(cell))
            {
                return;
            }

            // Converts board (x, y) to AI (7 - y, x): cell (2, 5) becomes (2, 2). StartAI applies
            // the inverse.
            start = new EpicChessAI.Point(7 - Data.selectFigure.Cell.point.y, Data.selectFigure.Cell.point.x);
            end = new EpicChessAI.Point(7 - cell.point.y, cell.point.x);

            // Online, Move(cell) is checked first and only an accepted move is sent, with both
            // squares encoded as x * 8 + y.
            if (Data.networking && !PhotonServer.Instance.player.Viewer)
				if (Data.selectFigure.Move(cell))
				{
					PhotonServer.Instance.MoveFigure(new byte[] {(byte)(Data.selectFigure.Cell.point.x * 8 + Data.selectFigure.Cell.point.y), (byte)(cell.point.x * 8 + cell.point.y)});
				}
            // Moving is called in every mode; in Quest, a successful move that did not request the
            // AI sets the turn back to White.
            if (Data.selectFigure.Moving(cell) && Data.typeGame == TypeGame.Quest && !Data.moveAI)
                Data.hod = ColorPlayer.White;
                
        }
	}

	/// <summary>
	/// On release, launches the selected figure, passes the turn between Black and White, and
	/// clears the selection; with no selection nothing happens.
	/// </summary>
	void MoveChapaev()
	{
		if (Input.GetMouseButtonUp(0))
		{
            if (Data.selectFigure == null) return;
			Data.selectFigure.MoveChapaev();
			Data.hod = (Data.hod == ColorPlayer.Black) ? ColorPlayer.White : ColorPlayer.Black;
			Data.selectFigure = null;
		}
	}

	/// <summary>
	/// Returns the cell hit by the cursor ray, or the cell of a hit figure, or null when the ray
	/// hits nothing or hits an object that is neither.
	/// </summary>
	Cell ClickCell()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit))
		{
			if (Data.GetCell(hit.collider.gameObject) != null)
				return Data.GetCell(hit.collider.gameObject);

			if (Data.GetFigure(hit.collider.gameObject) != null)
				return Data.GetFigure(hit.collider.gameObject).Cell;
		}
		return null;
	}

	/// <summary>
	/// Plays IdleSelect only for an animated figure that is not already selected, and always
	/// records it as the pending selection for the release check.
	/// </summary>
	private void ActivateSelectFigure(Figure figure)
	{
		if (figure.Obj.animation != null && figure != Data.selectFigure)
		{
			Data.StartAnimationFigure(figure, Data.GetNameAnimation(figure, TypeAnimation.IdleSelect));
		}

		Data.tempSelectFigure = figure;
	}
    
    /// <summary>
    /// Runs on the worker thread: asks the AI for its reply to the stored human move and converts
    /// both returned points from (X, Y) to (Y, 7 - X), so AI point (2, 2) returns to cell (2, 5).
    /// It then logs both moves.
    /// </summary>
    private void StartAI()
    {
        EpicChessAI.Point[] stepAI = ai.Step(start, end);
        startCellAIHod = new Point(stepAI[0].Y, 7 - stepAI[0].X);
        endCellAIHod = new Point(stepAI[1].Y, 7 - stepAI[1].X);
        sbBoardLog.AppendLine("***** Ход ироков *****");
        sbBoardLog.AppendLine("** Ход человека **");
        sbBoardLog.AppendLine("Начальная:" + start.x + ", " + start.y);
        sbBoardLog.AppendLine("Конечная:" + end.x + ", " + end.y);
        sbBoardLog.AppendLine("** Ход ИИ **");
        sbBoardLog.AppendLine("Начальная:" + stepAI[0].X + ", " + stepAI[0].Y);
        sbBoardLog.AppendLine("Конечная:" + stepAI[1].X + ", " + stepAI[1].Y);
        UnityEngine.Debug.Log("StartAi");
        UnityEngine.Debug.Log(sbBoardLog.ToString());
        sbBoardLog = new System.Text.StringBuilder();
	}

    /// <summary>
    /// Text view of Data.ConvertBoard for logs: one line per first index, with each entry followed
    /// by a space.
    /// </summary>
    private String GetDataBoard()
    {
        String[,] board = Data.ConvertBoard();
        System.Text.StringBuilder sbBoard = new System.Text.StringBuilder();
        for (int i = 0; i < board.GetLength(0); i++)
        {
            for (int j = 0; j < board.GetLength(1); j++)
            {
                sbBoard.Append(board[i, j] + " ");
            }
            sbBoard.AppendLine();
        }
        return sbBoard.ToString();
    }

    /// <summary>
    /// Writes the converted board to path as the first dimension length, the second dimension
    /// length, then each entry on its own line row by row, so an 8x8 board gives 66 lines.
    /// File.WriteAllText replaces any existing file.
    /// </summary>
    private void SaveBoard(String path)
    {
        System.Text.StringBuilder sbBoardConvert = new System.Text.StringBuilder();
        String[,] board = Data.ConvertBoard();
        sbBoardConvert.AppendLine(board.GetLength(0).ToString());
        sbBoardConvert.AppendLine(board.GetLength(1).ToString());
		for (int i = 0; i < board.GetLength(0); i++)
		{
			for (int j = 0; j < board.GetLength(1); j++)
			{
                sbBoardConvert.AppendLine(board[i, j]);
			}
		}
        File.WriteAllText(path, sbBoardConvert.ToString());
	}
}
