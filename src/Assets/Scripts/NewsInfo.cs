/*
 * Holds one news entry: title and content plus the isRead and isUrl flags, all set by the
 * constructor.
 */
using UnityEngine;

public class NewsInfo 
{
	 
	public string title ;
	public string content;
	public bool isRead;
	public bool isUrl;
	public NewsInfo (string title, string content,bool isRead, bool isUrl)
	{
		this.title = title;
		this.content = content;
		this.isRead = isRead;
		this.isUrl = isUrl;
	}
}
