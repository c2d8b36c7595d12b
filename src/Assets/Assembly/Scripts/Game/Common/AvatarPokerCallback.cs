/// <summary>
/// Holds one delegate that an avatar calls on click, passing a sit-down flag and a server position.
/// </summary>
public class AvatarPokerCallback {
	
	public delegate void AvatarPokerClickDelegate(bool sitdown, int gamePos);
	
	public AvatarPokerCallback.AvatarPokerClickDelegate callbackPokerClick;
	
	public AvatarPokerCallback(AvatarPokerCallback.AvatarPokerClickDelegate callPokerback) {
		callbackPokerClick = callPokerback;
	}
}
