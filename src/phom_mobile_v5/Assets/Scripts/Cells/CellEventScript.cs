/*
 * Displays one event row and counts its deadline down every frame. SetUserGameInfo stores the
 * event and copies its timeRemaining in milliseconds. It fills the title and detail, hides the top
 * sprite when hasTop is false, and makes odd rows transparent. Update then subtracts frame time
 * and rewrites the time label as the event's time text plus a day, hour, minute and second
 * breakdown from dhm.
 */
using UnityEngine;

public class CellEventScript : MonoBehaviour 
{
	public EventData eventData;
	
	private long timeRemaining;

	/// <summary>
	/// Unit sizes are in milliseconds; DAY is 86,400,000, which still fits in an int.
	/// </summary>
	static int SECOND = 1000;
	static int MINUTE = 60 * SECOND;
	static int HOUR = 60 * MINUTE;
	static int DAY = 24 * HOUR;
	
	// Use this for initialization
	public void Start () 
	{
	}

	public void SetPosition(Vector2 vector)
    {
        this.gameObject.transform.localPosition = vector;
	}

	public void SetUserGameInfo (EventData e, int count)
    {
		eventData = e;
		timeRemaining = eventData.timeRemaining;

		Transform tfBackgroup	= this.transform.Find("SpriteBgr");
		Transform tfTitle		= this.transform.Find("LabelTitle");
		Transform tfDetail		= this.transform.Find("LabelDetail");
		Transform tfTime		= this.transform.Find("LabelTime");
		Transform tfTop			= this.transform.Find("SpriteTop");

		if (count % 2 == 1)
        {
			tfBackgroup.GetComponent<UISprite>().color = new Color (1, 1, 1, 0);
		}

		if (!e.hasTop)
        {
			tfTop.gameObject.SetActive (false);
		}

		tfTitle.GetComponent<UILabel>().text = e.title;
		tfDetail.GetComponent<UILabel>().text = e.detail;
	}

	// Day hour minues
	string dhm (long ms)
    {
		string result = string.Empty;

		// Strict comparisons skip a unit at an exact boundary. For example, 3,600,000 ms is not
		// greater than HOUR, so it prints as "60 Phút". Any remainder under one second is dropped.
		if (ms > DAY)
        {
			result += ms / DAY + " Ngày ";
			ms %= DAY;
		}

		if (ms > HOUR)
        {
			result += ms / HOUR + " Giờ ";
			ms %= HOUR;
		}

		if (ms > MINUTE)
        {
			result += ms / MINUTE + " Phút ";
			ms %= MINUTE;
		}

		if (ms > SECOND)
        {
			result += ms / SECOND + " Giây ";
			ms %= SECOND;
		}

		return result;
	}

	private void CalculateTimeRemaining (float deltaTime)
	{
		// Stops once time is up, so the label keeps its last text. Before SetUserGameInfo runs,
		// timeRemaining is 0 and nothing is updated.
		if (timeRemaining <= 0)
		{
			return;
		}

		// deltaTime is in seconds; multiplying by 1000 converts it to milliseconds, truncated, so
		// 0.0166 s removes 16 ms.
		timeRemaining -= (long) (deltaTime * 1000);

		Transform tfTime = this.transform.Find("LabelTime");
		tfTime.GetComponent<UILabel>().text = eventData.time + "\n" + dhm (timeRemaining);
	}
	
	// Update is called once per frame
	public void Update ()
	{
		CalculateTimeRemaining(Time.deltaTime);
	}
}
