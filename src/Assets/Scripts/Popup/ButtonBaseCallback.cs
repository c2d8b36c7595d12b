using UnityEngine;

// What a ButtonBaseScript calls when it is clicked.
public class ButtonBaseCallback
{
	public ButtonBaseClickDelegate buttonClick;

	public ButtonBaseCallback(ButtonBaseClickDelegate callback)
	{
		buttonClick = callback;
	}

	public delegate void ButtonBaseClickDelegate(GameObject go);
}
