/*
 * Shows one chat-log row for an emotion: the sender label gets a trailing colon, and a prefab
 * loaded from Resources under "Dog/" plus the emotion name is added as a child at a fixed offset
 * to the left.
 */
using UnityEngine;

public class CellChatEmotionLog : MonoBehaviour
{
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetEmotion(string sender, string name)
	{
		GameObject tfUserName = transform.gameObject.transform.Find ("LabelUsername").gameObject;
		tfUserName.GetComponent<UILabel> ().text = sender + ":";

		Object doglog = Resources.Load ("Dog/" + name, typeof(Object));

		GameObject log = null;

		log = NGUITools.AddChild(gameObject,(GameObject)doglog);
		log.transform.localPosition = new Vector2 (-170, -12);
	}
}
