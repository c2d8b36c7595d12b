/*
 * Holds a message with a long id, a title and content, all set by the constructor.
 */
using UnityEngine;

public class ServerMessage
{
	public string title ;
	public string content ;
	public long id ;
	public ServerMessage (long id, string title, string content)
	{
		this.id = id;
		this.title = title;
		this.content = content;
	}

}
