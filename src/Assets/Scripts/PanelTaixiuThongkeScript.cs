/*
 * Draws two statistics boards of dice totals, where a total of 11 or more counts as Tài and
 * anything lower as Xỉu. SetData stores the totals and places one marker per total in a plain grid
 * of four per column under goBoxThongke. It then calls SetThongke1, which groups consecutive
 * same-side totals into runs of at most four and draws one column per run under goBoxThongke1,
 * keeping only the last 25 runs. Each board fills its own Tài and Xỉu labels, found by child path.
 * AddResult appends a total, caps the history at 100, destroys every tracked marker and redraws
 * both boards.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelTaixiuThongkeScript : PopupBase
{

    /// <summary>
    /// ROW is the column height for both boards, while TAI and XIU are only tags that GetType
    /// compares.
    /// </summary>
    int ROW = 4;
    int TAI = 1;
    int XIU = 2;

    /// <summary>
    /// Holds the totals last given to SetData; it is the caller's own list object, so AddResult
    /// appends to that same list.
    /// </summary>
    List<long> values = new List<long>();

    /// <summary>
    /// Markers from both boards, kept so that AddResult can destroy them all before redrawing.
    /// </summary>
    List<GameObject> goes = new List<GameObject>();

    #region event

    public void ButtonCloseClick()
    {
        ClosePopup();
    }

    #endregion
    public void SetThongke1(List<long> lstLong)
    {
        // Example with ROW 4: totals 12,13,14,15,16,5,6 give runs [12,13,14,15], [16], [5,6], so a
        // Tài streak longer than four spills into a new column.
        var lstCoupe = new List<List<long>>();
        foreach (long v in lstLong) {
            if (lstCoupe.Count == 0) {
                var l = new List<long>();
                l.Add(v);
                lstCoupe.Add(l);
            }else{
                var lastCoupe = lstCoupe[lstCoupe.Count - 1];
                if (GetType(v) == GetType(lastCoupe))
                {
                    if (lastCoupe.Count >= ROW)
                    {
                        var l = new List<long>();
                        l.Add(v);
                        lstCoupe.Add(l);
                    }
                    else {
                        lastCoupe.Add(v);
                    }
                }else{
                    var l = new List<long>();
                    l.Add(v);
                    lstCoupe.Add(l);
                }
            }
        }
        int begin = 0;
        // Only the last 25 runs are drawn; with 30 runs, drawing starts at index 5.
        if(lstCoupe.Count >= 25){
            begin = lstCoupe.Count - 25;
        }
        var x0 = 15f;
        var y0 = 15f;
        float x = x0;
        float y = y0;
        float w = 30f;
        float h = 30f;
        int to_tai = 0;
        int to_xiu = 0;
        for (int i = begin; i < lstCoupe.Count; i++) {
            var l = lstCoupe[i];
            for (int k = 0; k < l.Count;k++){

                var prefab = Resources.Load("TaixiuHistory",
                        typeof(Object));
                GameObject go = null;
                go = NGUITools.AddChild(this.goBoxThongke1, (GameObject)prefab);
                // y drops before each marker is placed, so the first marker of a column sits at 15
                // - 30 = -15, the next at -45, and so on.
                y -= h;
                go.transform.localPosition = new Vector2(x, y);
                go.name = "TaixiuHistory";
                goes.Add(go);
                TaiuxiuHistoryScript script = go.GetComponent<TaiuxiuHistoryScript>();
                // These counts cover only the drawn runs, while the counters in SetData cover the
                // whole list.
                script.SetTai(l[k] >= 11,l[k]);
                if(l[k] >= 11){
                    to_tai ++;
                }else{
                    to_xiu ++;
                }
            }
            x += w;
            y = y0;
        }

        var tLabelTai = this.transform.Find("Box/LabelTai1/Label");
        var labelXiu = this.transform.Find("Box/LabelXiu1/Label");
        tLabelTai.GetComponent<UILabel>().text = "Tài " + to_tai;
        labelXiu.GetComponent<UILabel>().text = "Xỉu " + to_xiu;
    }

    int GetType(long v) {
        if (v >= 11) {
            return TAI;
        }
        return XIU;
    }

    /// <summary>
    /// The side of a run is taken from its first value; no run is empty, because each one is
    /// created holding a value.
    /// </summary>
    int GetType(List<long> l ){
        if (l[0] >= 11)
        {
            return TAI;
        }
        return XIU;
    }

    public GameObject goBoxThongke;
    public GameObject goBoxThongke1;

    public void SetData(List<long> lstLong) {
        values = lstLong;

        var x0 = 15f;
        var y0 = 15f;
        float x = x0;
        float y = y0;
        float w = 30;
        float h = 30;
        int row = 0;
        int countXiu = 0;
        for (int i = 0; i < lstLong.Count; i++)
        {
            var prefab = Resources.Load("TaixiuHistory",
                    typeof(Object));
            GameObject go = null;
            go = NGUITools.AddChild(this.goBoxThongke, (GameObject)prefab);
            go.name = "TaixiuHistory";
            goes.Add(go);
            // row cycles from 0 to 3, so every marker moves one cell down; four markers fill a
            // column at -15, -45, -75 and -105 before x moves right by 30.
            if (row < ROW)
            {
                y -= h;
            }
            go.transform.localPosition = new Vector2(x, y);

            // Tài markers keep the prefab's sprite and only totals below 11 switch to tx_xiu; the
            // Tài label is then derived as the count of all totals minus the Xỉu count.
            if (lstLong[i] < 11)
            {
                go.GetComponent<UISprite>().spriteName = "tx_xiu";
                countXiu++;
            }

            row++;
            if (row == ROW)
            {
                row = 0;
                x += w;
                y = y0;
            }
        }

        var tLabelTai = this.transform.Find("Box/LabelTai/Label");
        var labelXiu = this.transform.Find("Box/LabelXiu/Label");
        tLabelTai.GetComponent<UILabel>().text = "Tài " + (lstLong.Count - countXiu);
        labelXiu.GetComponent<UILabel>().text = "Xỉu " + countXiu;

        // SetThongke1 adds its markers to goes as well, so both boards are cleared together.
        this.SetThongke1(lstLong);
    }

    public void AddResult(long value) {

        Debug.Log("AddResult =" + value);
        values.Add(value);

        // Once the list exceeds 100 totals, the oldest is dropped, so at most 100 are drawn.
        if (values.Count > 100) {
            values.RemoveAt(0);
        }

        foreach(GameObject go in goes){
            Destroy(go);
        }

        // Destroy takes effect at the end of the frame, so the old markers are dropped from
        // tracking here and the redraw fills a fresh list.
        goes = new List<GameObject>();

        SetData(values);
    }


}
