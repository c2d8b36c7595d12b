// The in-game menu's buttons, as PanelInGameMenu reports them (BUTTON_BACK 1, SETTING 2, HOME 3, FEEDBACK 4, STANDUP 5, TUTORIAL 6).
public class GamePage
{
	public enum Click
	{
		Leave = 1,
		Setting = 2,
		Lobby = 3,
		VIP = 4,
		StandUp = 5,
		Help = 6
	}
}
