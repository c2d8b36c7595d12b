/*
 * Data holder for one event entry; the empty constructor leaves every field at its default.
 */
using UnityEngine;

public class EventData
{
	public string title ;
	public string detail ;
	public string time ;
	public int id;
	public bool hasTop;
	public int numberQuay;
	public long timeRemaining;
	public EventData(){}
}
