/// <summary>
/// Holds one delegate that an avatar calls with its seat position when clicked.
/// </summary>
public class AvatarCallback {
	
	public delegate void AvatarClickDelegate(int gamePos);
	
	public AvatarCallback.AvatarClickDelegate callbackClick;

	public AvatarCallback(AvatarCallback.AvatarClickDelegate callback) {
		callbackClick = callback;
	}
}
