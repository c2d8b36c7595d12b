/*
 * Holds one chat line as a sender name and content, both starting empty.
 */
using UnityEngine;

public class ChatItem 
{
	 
	public string name = string.Empty;
	public string content = string.Empty;
		
	public ChatItem ()
	{
		
	}
}
