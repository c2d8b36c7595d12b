/*
 * Builds the player's own betting-history popup from two flat server lists. Each row takes nine
 * longs and three strings, is unpacked into a TaixiuMyHistory record, and goes into the Xu or Chip
 * list according to its money-type slot. Each list is then laid out as a column of prefab cells
 * under its own scroll container. The two tab buttons switch which container and focus marker are
 * visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelTaixiuMyHistoryScript : PopupBase
{

    public const float CELL_HEIGHT = 50;

    public GameObject goScrollXu;

    public GameObject goScrollChip;

    public GameObject goFocusXu;

    public GameObject goFocusChip;

    public void ButtonCloseClick()
    {
        ClosePopup();
    }

    public void SetData(List<long> lstLong, List<string> lstString)
    {
        // The row count comes from the string list at three strings per row, so 7 strings give 2
        // rows and the spare string is ignored; lstLong must hold at least 9 longs per row or the
        // indexing below throws.
        int row = lstString.Count/3;
        List<TaixiuMyHistory> l1 = new List<TaixiuMyHistory>();
        List<TaixiuMyHistory> l2 = new List<TaixiuMyHistory>();
        for (int i = 0; i < row; i++) {
            var h = new TaixiuMyHistory();
            // Slot 0 of each nine-long block selects the tab; slot 8 and the third string of each
            // row are not read.
            long moneytype = lstLong[i * 9];
            h.id = lstLong[i * 9 + 1];
            h.count = lstLong[i * 9 + 2];
            h.time = lstLong[i * 9 + 3];
            h.minblind = lstLong[i * 9 + 4];
            h.diffmoney = lstLong[i * 9 + 5];
            h.refund = lstLong[i * 9 + 6];
            h.betmoney = lstLong[i * 9 + 7];
            h.bet = lstString[i * 3];
            h.result = lstString[i * 3 + 1];
            // Money type 0 goes to the Xu list and any other value goes to the Chip list.
            if (moneytype == 0)
            {
                l1.Add(h);
            }
            else {
                l2.Add(h);
            }
        }

        SetListHistoryXu(l1);
        SetListHistoryChip(l2);
    }

    public void SetListHistoryXu(List<TaixiuMyHistory> lstHistory)
    {
        // The first cell sits half a cell below the top of a 300-unit area: y0 = 150 - 25 = 125,
        // then 75, 25, -25 and so on as each cell steps down by CELL_HEIGHT.
        var length = 300f;
        var y0 = length / 2 - CELL_HEIGHT / 2;
        float x = 0;
        float y = y0;

        foreach (TaixiuMyHistory h in lstHistory)
        {
            var p = Resources.Load("CellTxMyHistory",
                    typeof(Object));
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollXu, (GameObject)p);
            goCell.transform.localPosition = new Vector2(x, y);
            CellTxMyHistoryScript script = goCell.GetComponent<CellTxMyHistoryScript>();
            script.SetData(h);
            y -= CELL_HEIGHT;
        }
    }

    public void SetListHistoryChip(List<TaixiuMyHistory> lstHistory)
    {
        var length = 300f;
        var y0 = length / 2 - CELL_HEIGHT / 2;
        float x = 0;
        float y = y0;

        foreach (TaixiuMyHistory h in lstHistory)
        {
            var p = Resources.Load("CellTxMyHistory",
                    typeof(Object));
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollChip, (GameObject)p);
            goCell.transform.localPosition = new Vector2(x, y);
            CellTxMyHistoryScript script = goCell.GetComponent<CellTxMyHistoryScript>();
            script.SetData(h);
            y -= CELL_HEIGHT;
        }
    }

    /// <summary>
    /// The two tab handlers mirror each other, so exactly one focus marker and one scroll list stay
    /// active after either runs.
    /// </summary>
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
/// Plain record for one history row, filled by SetData from the nine-long, three-string layout.
/// </summary>
public class TaixiuMyHistory
{
    public long id;
    public long count;
    public long time;
    public long minblind;
    public long diffmoney;
    public long refund;
    public long betmoney;
    public string bet;
    public string result;
}
