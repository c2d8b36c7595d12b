using UnityEngine;

// Base of the popups: closing fades the "Box" out and then destroys the popup; toasts and loading boxes go to the current scene.
public class PopupBase : MonoBehaviour
{
	protected bool mDestroy;

	public virtual void ClosePopup()
	{
		if (mDestroy)
		{
			return;
		}
		mDestroy = true;
		Transform box = transform.Find("Box");
		TweenAlpha tweenAlpha = box != null ? box.GetComponent<TweenAlpha>() : null;
		if (tweenAlpha == null)
		{
			Destroy(gameObject);
			return;
		}
		tweenAlpha.from = 1f;
		tweenAlpha.to = 0f;
		tweenAlpha.duration = 0.3f;
		tweenAlpha.onFinished.Add(new EventDelegate(OnAlphaDone));
		tweenAlpha.PlayForward();
	}

	public virtual void OnAlphaDone()
	{
		if (mDestroy)
		{
			Destroy(gameObject);
		}
	}

	public void ShowToastMessage(string message)
	{
		BaseScene scene = BemContext.GetInstance().mCurrentScence;
		if (scene != null)
		{
			scene.ShowToastMessage(message);
		}
	}

	public void ShowLoadingBox()
	{
		BaseScene scene = BemContext.GetInstance().mCurrentScence;
		if (scene != null)
		{
			scene.ShowLoadingBox();
		}
	}

	// Popups that take server events hide this with their own Dispatch.
	public void Dispatch(KEvent kEvent)
	{
	}
}
