/*
 * Fills the leaderboard popup's Xu and Chip tabs from flat server lists. SetData splits the string
 * list at a "-1" marker and pairs each name with an id and an amount from the long list. It hands
 * the two halves to the two layout methods, which stack CellTaixiuTop prefabs downward from y 100
 * in their own scroll containers. The tab buttons toggle which container and focus marker are
 * visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelTaixiuTopScript : PopupBase {

    public GameObject goScrollXu;

    public GameObject goScrollChip;

    public GameObject goFocusXu;

    public GameObject goFocusChip;

    public const float CELL_HEIGHT = 50;

    #region event

    public void ButtonCloseClick()
    {
        ClosePopup();
    }

    #endregion

    public void SetData(List<long> lstLong, List<string> lstString)
    {

        // length ends at the index of the last "-1"; with none, every entry goes to the Xu list
        // and the Chip list stays empty.
        int length = lstString.Count;
        for (int i = 0; i < lstString.Count; i++) {
            if (lstString[i].Equals("-1")) {
                length = i;
            }
        }
        List<TaixiuTop> l = new List<TaixiuTop>();
        for (int i = 0; i < length; i++)
        {
            var h = new TaixiuTop();
            // Each Xu entry reads two longs, id then money, at positions 2i and 2i+1.
            h.id = lstLong[i * 2];
            h.money = lstLong[i * 2 + 1];
            h.screenname = lstString[i];
            l.Add(h);
        }
        SetListTopXu(l);

        List<TaixiuTop> l2 = new List<TaixiuTop>();
        // Example: names A, B, -1, C give length 2, so A reads longs 0 and 1 and B reads 2 and 3.
        // Long 4 belongs to the marker and is skipped, and C reads longs 5 and 6, hence the shift
        // by one.
        for (int i = length + 1; i < lstString.Count; i++)
        {
            var h = new TaixiuTop();
            h.id = lstLong[i * 2 - 1];
            h.money = lstLong[i * 2];
            h.screenname = lstString[i];
            l2.Add(h);
        }

        SetListTopChip(l2);

    }

    public void SetListTopChip(List<TaixiuTop> lstTop)
    {
        // Rows are placed at y 100, 50, 0, -50 and so on, one CELL_HEIGHT apart.
        var y0 = 100f;
        float x = 0;
        float y = y0;

        foreach (TaixiuTop t in lstTop)
        {
            var p = Resources.Load("CellTaixiuTop",
                    typeof(Object));
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollChip, (GameObject)p);
            goCell.transform.localPosition = new Vector2(x, y);
            CellTxTopScript script = goCell.GetComponent<CellTxTopScript>();
            script.SetData(t.id, t.screenname, t.money);
            y -= CELL_HEIGHT;
        }
    }

    public void SetListTopXu(List<TaixiuTop> lstTop)
    {
        var y0 = 100f;
        float x = 0;
        float y = y0;

        foreach (TaixiuTop t in lstTop)
        {
            var p = Resources.Load("CellTaixiuTop",
                    typeof(Object));
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollXu, (GameObject)p);
            goCell.transform.localPosition = new Vector2(x, y);
            CellTxTopScript script = goCell.GetComponent<CellTxTopScript>();
            script.SetData(t.id, t.screenname, t.money);
            y -= CELL_HEIGHT;
        }
    }

    public void ButtonChipClick()
    {
        goFocusXu.SetActive(false);
        goFocusChip.SetActive(true);
        goScrollXu.SetActive(false);
        goScrollChip.SetActive(true);
    }

    public void ButtonXuClick()
    {
        goFocusXu.SetActive(true);
        goFocusChip.SetActive(false);
        goScrollXu.SetActive(true);
        goScrollChip.SetActive(false);
    }


}

/// <summary>
/// Plain record for one leaderboard row, built by SetData.
/// </summary>
public class TaixiuTop {
    public long id;
    public long money;
    public string screenname;
}
