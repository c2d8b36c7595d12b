// Stand-in for the Google Analytics V3 Unity plug-in: logs the screen views it is sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public string lastScreen;

	public void LogScreen(string title)
	{
		lastScreen = title;
		Debug.Log("GA screen: " + title);
	}
}
