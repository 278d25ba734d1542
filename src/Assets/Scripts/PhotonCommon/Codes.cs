/*
 * Defines the numeric codes for operations, parameter keys, server events, return codes, exit
 * reasons and room state, all byte-backed except StatusGame, which is int. Members without an
 * explicit value take the previous one plus one, so adding or moving a member anywhere but at the
 * end renumbers every member after it.
 */
namespace PhotonCommon
{
	/// <summary>
	/// Коды операций клиента
	/// </summary>
	public enum OperationCode : byte
	{
		Login = 1,
		Registration,
		Entry,
		Exit,
		GetAllCountry,
		GetAllRoom,
		GetRoom,
		CreateRoom,
		JoinRoom,
		LeaveRoom,
		UpdatePlayer,
		StartGame,
		SelectFigure,
		MoveFigure,
		ChangePawn,
		SendChatMessage,
		SendChatFastMessage,
		OfferDraw,
		EndGame,
		GetUrlEvaluation
	}

	/// <summary>
	/// Коды параметров
	/// </summary>
	public enum ParameterCode : byte
	{
		/// <summary>
		/// Numbering runs from 1 down the list: RoomId, the tenth member, is 10, and
		/// CountLoseEndGame, the last, is 56.
		/// </summary>
		Id = 1,
		Login,
		Password,
		Email,
		LoginEmail,
		ReturnCode,
		TypeGame,
		Logo,
		RoomName,
		RoomId,
		CreatorLogin,
		TypeArena,
		TypeTime,
		TimeValue,
		Board,
		CurrentColor,
		Dialog,
		TypeExitRoom,
		Ready,
		Viewer,
		Color,
		SetFigures,
		Leader,
		Numb,
		Cell,
		Move,
		ChangePawnCell,
		ChangePawnNewFigure,
		ChatMessage,
		Target,
		ChatFastMessage,
		TypeEndGame,
		CauseEndGame,
		Surname,
		Name,
		Day,
		Month,
		Year,
		Gender,
		PhoneNumber,
		IdCountry,
		Address,
		CountryName,
		Url,
		MessageBox,
		CountPlayers,
		StatusGame,
		OnePlayerLogin,
		Score,
		CountWin,
		CountLose,
		CountLeave,
		PlayerWin,
		PlayerLose,
		CountWinEndGame,
		CountLoseEndGame
	}

	/// <summary>
	/// Коды событий сервера
	/// </summary>
	public enum EventCode : byte
	{
		IncomingMessage = 1,
		IncomingFastMessage,
		GameCreated,
		SelectedFigure,
		MoveFigure,
		UpdateRoom,
		ExitRoom,
		ReturnAllCountry,
		UpdateFindPlayer,
		ReturnDraw,
		ReturnEndGame
	}

	/// <summary>
	/// Коды ответа сервера
	/// </summary>
	public enum ErrorCode : byte
	{
		/// <summary>
		/// OK is 0, so a default-initialized ErrorCode reads as OK.
		/// </summary>
		OK = 0,
		NotExist,
		ErrorPassword
	}

	/// <summary>
	/// Причина выхода из комнаты
	/// </summary>
	public enum ExitGame : byte
	{
		Exit = 0,
		Surrender,
		AddBot,
		Lose,
		EnemyLeft
	}

	/// <summary>
	/// Состояние комнаты
	/// </summary>
	public enum StatusGame
	{
		Open,
		Start
	}
}
