/*
 * Shows a chat bubble or an emotion that destroys its own game object once it has been alive for
 * more than four seconds. SetMessage chooses between two paths. A message starting with "EmoD_"
 * loads a prefab under "Dog/" from Resources, adds it as a child and hides the text bubble. Any
 * other message goes into the label, and the background sprite is widened to fit it.
 */
using UnityEngine;

public class PopChatScript : MonoBehaviour {
    private float liveTime;
    public GameObject goEmotion;

	// Use this for initialization
	void Start () {
        liveTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
        liveTime += Time.deltaTime;
        if (liveTime > 4) {
            CloseToastBox();
        }
	}

    public void CloseToastBox() {
        Destroy(this.gameObject);
    }

    public void SetMessage(string message) {
        if (message.StartsWith("EmoD_")) {
            SetEmotion(message);
            GameObject goMessage = transform.Find("ChatMessage").gameObject;
            goMessage.SetActive(false);

            return;
        }

        GameObject lbMessage = transform.Find("ChatMessage/LabelMessage").gameObject;
        UILabel lbMessageTextUI = lbMessage.GetComponent<UILabel>();

        lbMessageTextUI.text = message;

        // Background width is label width plus 30, e.g. 120 gives 150; height is unchanged.
        int BG_PADDING = 30;
        UISprite chatBgUI = transform.Find("ChatMessage").GetComponent<UISprite>();
        chatBgUI.width = lbMessageTextUI.width + BG_PADDING;
    }

    public Vector2 GetPopSize() {
        UISprite sp = transform.GetComponent<UISprite>();
        return new Vector2(sp.width, sp.height);
    }

    public void SetPostion(Vector2 pos) {
        transform.localPosition = pos;
    }
	
    public void SetEmotion(string name) {

		// The whole message, prefix included, is the resource name. If nothing loads, the object
		// stays empty with its bubble hidden.
		Object emotionResource = Resources.Load ("Dog/" + name, typeof(Object));
        if (emotionResource == null) {
            return;
        }        
        // This local hides the public goEmotion field, so the field is left unchanged.
        GameObject goEmotion = null;

        goEmotion = NGUITools.AddChild(this.gameObject, emotionResource as GameObject);
        goEmotion.transform.localPosition = new Vector2(0, 0);
    }
}
