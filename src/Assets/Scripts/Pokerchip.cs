/*
 * Unity component whose Start and Update callbacks run no code.
 */
using UnityEngine;

public class PokerChip : MonoBehaviour 
{
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
