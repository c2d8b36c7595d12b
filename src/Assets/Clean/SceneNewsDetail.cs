/*
 * Shows the title and content of the news item stored in StaticData.selectedNews by the news list;
 * back returns to "SceneNews".
 */
using UnityEngine;

public class NewsDetailScene : BaseScene {

    public override void Start()
    {
        base.Start();
        NewsInfo nInfo = StaticData.selectedNews;
        // If nothing was selected, the labels keep the text set in the scene.
        if (nInfo != null)
        {
            GameObject.Find("LabelTitle").GetComponent<UILabel>().text = nInfo.title;
            GameObject.Find("LabelContent").GetComponent<UILabel>().text = nInfo.content;
        }
    }

    protected override void OnKeyBack()
    {
        ButtonBackClick();
    }

    public void ButtonBackClick()
    {
        Application.LoadLevel("SceneNews");
    }
}
