/// <summary>
/// Carries a callback for a confirm box in one of two shapes. Each constructor fills only its own
/// field and leaves the other one null.
/// </summary>
public class ConfirmBoxCallback
{
	public ConfirmBoxResultDelegate callbackConfirmResult;
	public ConfirmBoxInviteResultDelegate callbackConfirmInviteResult;

	public ConfirmBoxCallback(ConfirmBoxResultDelegate callback)
	{
		callbackConfirmResult = callback;
	}

	public ConfirmBoxCallback(ConfirmBoxInviteResultDelegate callback1)
	{
		callbackConfirmInviteResult = callback1;
	}

	/// <summary>
	/// boxId tells the receiver which box answered; index is the chosen option.
	/// </summary>
	public delegate void ConfirmBoxInviteResultDelegate(int boxId, int index);
	/// <summary>
	/// yesClick is true for the Yes button and false for No.
	/// </summary>
	public delegate void ConfirmBoxResultDelegate(int boxId,bool yesClick);
}
