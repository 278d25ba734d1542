/*
 * Holds a room's settings, current colour, board bytes and player list. The nine-argument
 * constructor sets only the settings: TypeArena, CurrentColor and Board keep their defaults, and
 * Players starts as an empty list, as it does with the empty constructor.
 */
using System.Collections.Generic;
using PhotonCommon;

/// <summary>
/// Игровая комната сервера
/// </summary>
public class Room
{
	public int Id;
	public string Name;
	public bool Password;
	public string LoginLeader;
	public TypeGame Type;
	public TypeTime TypeTime;
	public int TimeValue;
	public int CountPlayers;
	public StatusGame Status;
	public string TypeArena;
	public ColorPlayer CurrentColor;
	public byte[] Board;
	public List<Player> Players = new List<Player>();

	public Room()
	{
	}

	public Room(int id, string name, bool password, string loginLeader, TypeGame type, TypeTime typeTime, int timeValue, int countPlayers, StatusGame status)
	{
		Id = id;
		Name = name;
		Password = password;
		LoginLeader = loginLeader;
		Type = type;
		TypeTime = typeTime;
		TimeValue = timeValue;
		CountPlayers = countPlayers;
		Status = status;
	}
}
