/*
 * Shows a history popup that fades in its dim background and moves its panel group between two
 * marker positions when it starts. Callers fill it through addPointSicbo, which adds one
 * CellHistorySicbo prefab per value in a vertical column. The close and exit buttons close it at
 * once, the stand-up button first sends a request, and DestroyPanel moves the group back to the
 * left marker before closing.
 */
using UnityEngine;
using System.Collections;

public class PanelHistorySicbo : PopupBase
{
    public PanelHistorySicbo()
    {
    }

    // Use this for initialization
    void Start()
    {
        TransformScript dimScript = transform.Find("Box/SpriteDimBgr").GetComponent<TransformScript>();
        dimScript.MakeAlpha2(0f, 0.5f, 0.2f);

        // The GoPosLeft and GoPosNormal children are marker objects; only their local positions
        // are read, and these are passed to Move with a 0.2 second duration.
        TransformScript boardScript = transform.Find("Box/PanelGroup").GetComponent<TransformScript>();

        GameObject goPosLeft = transform.Find("Box/GoPosLeft").gameObject;
        GameObject goPosNormal = transform.Find("Box/GoPosNormal").gameObject;
        GameObject goScrollView = transform.Find("Box/Scroll View").gameObject;

        boardScript.Move(goPosLeft.transform.localPosition, goPosNormal.transform.localPosition, 0.2f);
    }
    /// <summary>
    /// Values are shown newest first: the list is copied in reverse, numbered from 1, and each cell
    /// is placed 60 units below the previous one at x 150. For points [5, 9, 12] the cells are 12
    /// at y 280 with order 1, 9 at y 220 with order 2, and 5 at y 160 with order 3. Null or empty
    /// input adds nothing.
    /// </summary>
    public void addPointSicbo(System.Collections.Generic.List<long> points)
    {
        System.Collections.Generic.List<long> tmp = new System.Collections.Generic.List<long>();
        if (points != null && points.Count > 0)
        {
            for (int i = points.Count - 1; i >= 0; i--)
            {
                tmp.Add(points[i]);
            }
        }

        int startTableX = 150;
        int startTableY = 340;

        int order = 1;
        foreach (long point in tmp)
        {


            // Subtracting before placement puts the first cell at y 280 rather than at the
            // starting value of 340.
            startTableY -= 60;

            // This is a scene-wide lookup by name, repeated for every value; if nothing named
            // "Scroll View" is found, the method returns and keeps any cells it has already added.
            GameObject cellScroll = GameObject.Find("Scroll View");
            if (cellScroll == null)
            {
                return;
            }
            Object pointSicBo = Resources.Load("CellHistorySicbo", typeof(Object));
            GameObject goSicbo = NGUITools.AddChild(cellScroll, (GameObject)pointSicBo);
            CellHistoryScript cellHis = goSicbo.GetComponent<CellHistoryScript>();

            // The long value is cast to int before it is handed to the cell.
            cellHis.setPointSicbo((int)point, order);

            goSicbo.transform.localPosition = new Vector3(startTableX, startTableY, 0);

            order++;
        }
    }

    public void ButtonCloseClick()
    {
        ClosePopup();
    }

    public void ButtonStandUpClick()
    {

        // The stand-up request goes through the shared session before the popup closes.
        BemContext.GetInstance().session.PokerStandUp();
        ClosePopup();
    }

    public void ButtonExitToLobbyClick()
    {
        ClosePopup();
    }

    public void DestroyPanel()
    {
        StartCoroutine(DestroyPanelDelay());
    }

    System.Collections.IEnumerator DestroyPanelDelay()
    {
        TransformScript slideScript = transform.Find("Box/PanelGroup").GetComponent<TransformScript>();

        GameObject goPosLeft = transform.Find("Box/GoPosLeft").gameObject;

        slideScript.MoveTo(goPosLeft.transform.localPosition, 0.2f);
        // The popup closes after a 0.1 second wait, although MoveTo was given 0.2 seconds.
        yield return new WaitForSeconds(0.1f);
        ClosePopup();
    }
}
