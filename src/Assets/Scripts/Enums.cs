/// <summary>
/// Режимы игры
/// </summary>
public enum TypeGame
{
	Classic,
	Poddavki,
	Izmena,
	Chapaev,
	Triple,
	Quest,
	Education
}

/// <summary>
/// Тип ограничения времени
/// </summary>
public enum TypeTime
{
	StepIsLimited,
	PerTime
}

/// <summary>
/// Состояние игры
/// </summary>
public enum State
{
	Game,
	Menu,
	PawnEndCell,
	Pause,
	Animation
}

/// <summary>
/// Состояние паузы
/// </summary>
public enum StatePause
{
	Menu,
	Information,
	MatPat,
	TimeOut,
	QuestWin,
	QuestLose,
	OfferDraw
}

/// <summary>
/// Цвет игрока
/// </summary>
public enum ColorPlayer
{
	White,
	Black,
	Red
}

/// <summary>
/// Тип фигуры
/// </summary>
public enum TypeFigur
{
	King,
	Queen,
	Rook,
	Bishop,
	Knight,
	Pawn
}

/// <summary>
/// Тип анимации фигуры
/// </summary>
public enum TypeAnimation
{
	Idle,
	IdleSelect,
	Select,
	Walk,
	Rotate,
	Attack,
	AttackRange,
	Death
}

/// <summary>
/// Тип звука
/// </summary>
public enum TypeSound
{
	Button,
	ComboBox,
	CheckBox
}

/// <summary>
/// Результат игры; White и Black - победа белых и черных, то есть игрока (белые) против ИИ
/// </summary>
public enum RezultGame
{
	Win,
	Lose,
	Draw,
	DisconnectEnemy,
	White = Win,
	Black = Lose
}

/// <summary>
/// Экран меню
/// </summary>
public enum StateMenu
{
	Main,
	Settings,
	Login,
	Registration,
	Online,
	SettingRoom
}
