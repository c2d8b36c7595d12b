/*
 * Adds a two-action button group on top of the inherited Tienlen game screen and handles one extra
 * server event. The first action asks for confirmation before sending its request; the second
 * sends at once, and both show a delayed loading box while the request goes out through the shared
 * session. When the event arrives, the acting player's timer stops and a status pops at their
 * seat, the group hides for the local player, and the turn moves on. TweekStartGameForSam shows
 * the group and starts every player's timer.
 */
using System.Collections.Generic;
using bem.proto;
using UnityEngine;

public class GameSam : GameTienlen
{
    /// <summary>
    /// Action ids are derived from the group id, giving 1000 and 1001.
    /// </summary>
    private const int GROUP_SAM = 1000;
    private const int ACTION_BAO_SAM = GROUP_SAM + 0;
    private const int ACTION_BO_SAM = GROUP_SAM + 1;

    public override void CreateActionGroup()
    {
        base.CreateActionGroup();
        ButtonBaseCallback btnCallback = new ButtonBaseCallback(ButtonActionClick);
        List<ActionItem> lstAction1000 = new List<ActionItem>();
        lstAction1000.Add(new ActionItem(ACTION_BAO_SAM, "Báo sâm"));
        lstAction1000.Add(new ActionItem(ACTION_BO_SAM, "Bỏ sâm"));
        mActionBtnGroup.AddActionGroup(GROUP_SAM, lstAction1000, btnCallback);
    }

    protected override void ButtonActionClick(GameObject goBtn)
    {
        // The base handler runs first; only the two ids below are handled here.
        base.ButtonActionClick(goBtn);
        ButtonBaseScript btnBase = goBtn.GetComponent<ButtonBaseScript>();

        switch (btnBase.buttonId)
        {
            case ACTION_BAO_SAM:
                ShowConfirmBox(-1, new ConfirmBoxCallback(ConfirmBoxResult), "Bạn có chắc chắn muốn báo sâm?");
                break;
            case ACTION_BO_SAM:
                ShowDelayLoadingBox();
                BemContext.GetInstance().session.SamBoSam();
                break;
        }
    }

    public void ConfirmBoxResult(int boxId, bool yesClick)
    {
        // Only a yes answer sends; boxId is ignored.
        if (yesClick)
        {
            ShowDelayLoadingBox();
            BemContext.GetInstance().session.SamBaoSam();
        }
    }

    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            case EventID.EVT_SAM_BAO_BO:
                CommonVectorValue obj = (CommonVectorValue)kEvent.dataObject;
                List<long> lstLongValue = obj.lstIntValue;
                List<string> lstString = obj.lstStringValue;
                // Index 0 is the acting user and index 1 the next-turn user; a long value of 1
                // shows the drop status, any other value the declare status.
                string user = lstString[0];
                string nextTurn = lstString[1];
                int eventId = (int)lstLongValue[0];
                int clientPos;

                // An empty user skips the status pop, and an empty nextTurn leaves the turn
                // unchanged.
                if (user != string.Empty)
                {
                    clientPos = GetPlayer(user).clientPos;
                    StopAvatarRunTime(clientPos);
                    if (eventId == 1)
                    {
                        mEffect.AddPopStatusToPos(clientPos, "Bỏ sâm");
                    } else
                    {
                        mEffect.AddPopStatusToPos(clientPos, "Báo sâm");
                    }
                }

                if (IsMe(user))
                {
                    mActionBtnGroup.SetActiveGroup(-1);
                }

                if (nextTurn != string.Empty)
                {
                    SetOnTurn(nextTurn);
                }
                break;
        }
    }

    protected override void TweekStartGameForSam()
    {
        mActionBtnGroup.SetActiveGroup(GROUP_SAM);
        foreach (BasePlayer pi in mArrTlPlayer)
        {
            StartAvatarRunTime(pi.clientPos);
        }
    }
}
