/*
 * Shows one news row: SetUserGameInfo keeps the NewsInfo and sets the title, background stripe and
 * unread marker, and Read hides that marker later.
 */
using UnityEngine;
using bem.proto;

public class CellNews : MonoBehaviour 
{
	public NewsInfo news = null;

	// Use this for initialization
	public void Start () 
	{
	
	}
	
	public void SetPosition(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	
	public void SetUserGameInfo(NewsInfo news, int count)
	{
		this.news = news;
		Transform tfBgr = transform.Find("SpriteBgr");
	    Transform tfLabelTitle = transform.Find("LabelTitle");

		Transform tfSpriteUnread = transform.Find("SpriteUnread");
		
		// Odd rows get a fully transparent background so rows alternate: count 3 is cleared, count
		// 2 keeps the prefab colour.
		if(count %2 == 1)
		{
			tfBgr.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);	
		}
		
		if(news.isRead)
		{
			tfSpriteUnread.gameObject.SetActive(false);	
		}
		tfLabelTitle.GetComponent<UILabel>().text = news.title;
	}
	
	
	public void Read()
	{
		Transform tfSpriteUnread = transform.Find("SpriteUnread");
		
		{
			tfSpriteUnread.gameObject.SetActive(false);	
		}
	}
	
	// Update is called once per frame
	public void Update () 
	{
	
	}
}
