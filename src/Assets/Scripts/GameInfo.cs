/*
 * Holds a game code, a sprite name and a numeric id, each set from the matching constructor
 * argument.
 */
using UnityEngine;

public class GameInfo
{
	public string gamecode;
	public string spritename;
	public int id;
	public GameInfo (string gamecode, string spritename, int id)
	{
		this.gamecode=gamecode;
		this.id = id;
		this.spritename = spritename;
	}
}
