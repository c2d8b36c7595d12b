/*
 * Picks and wires the game script for the current scene from BemContext's currentGameCode, and
 * routes the scene's shared buttons to that script. Start attaches the matching GambCommon script
 * to UI Root; for poker and xito it instead toggles which of two already attached scripts is
 * enabled. GetSceneScript repeats the same code-to-type mapping to fetch that script for each
 * button handler, and the handlers do nothing when it returns null. An unknown game code sends the
 * player back to SceneLogin and throws.
 */
using System;
using System.Linq;
using bem.proto;
using UnityEngine;

public class GameScriptFactory : MonoBehaviour
{
    /// <summary>
    /// Time.time of the last accepted invite click; 0 is read as no click yet.
    /// </summary>
    private float mLastInviteTime;
    private void Start()
    {
        GameObject goUIRoot = GameObject.Find("UI Root");
        MonoBehaviour.print("----------- Attach commponent for game scene :" + BemContext.GetInstance().mInfo.currentGameCode);
        // Several codes share one script type; GetSceneScript maps these same codes, so a code
        // added here needs a matching case there for the buttons to reach its script.
        switch (BemContext.GetInstance().mInfo.currentGameCode)
        {
            case "tienlenmn":
            case "viptienlenmn":
            case "solotienlenmn":
            case "tienlenmnnhatantat":
            case "tienlenmndc":
            case "viptienlenmndc":
            case "solotienlenmndc":
                goUIRoot.AddComponent<GameTienlen>();
                break;
            case "solosam":
            case "sam":
            case "vipsam":
                goUIRoot.AddComponent<GameSam>();
                break;
            case "phom":
            case "vipphom":
            case "solophom":
                goUIRoot.AddComponent<GamePhom>();
                break;
            case "bacay":
            case "vipbacay":
                 goUIRoot.AddComponent<GameBacay>();
                break;
            case "lieng":
            case "viplieng":
                goUIRoot.AddComponent<GameLieng>();
                break;
            case "bing":
            case "vipbing":
                goUIRoot.AddComponent<GameMaubinh>();
                break;
            case "bacaychuong":
            case "vipbacaychuong":
                goUIRoot.AddComponent<GameBacayChuong>();
                break;
            case "lieng9p":
            case "viplieng9p":
                goUIRoot.AddComponent<GameLieng9>();
                break;
            case "xocdia":
            // xocdia and baucua attach nothing here; GetSceneScript finds their scripts only if UI
            // Root already carries them.
            case "vipxocdia":
                break;
            case "baucua":
            case "vipbaucua":
                break;
            case "poker":
            case "vippoker":
                // Both GameXito and GamePoker9 must already be on UI Root, or GetComponent returns
                // null and this line throws; enabling exactly one decides which script runs.
                goUIRoot.GetComponent<GameXito>().enabled = false;
                goUIRoot.GetComponent<GamePoker9>().enabled = true;
                break;
            case "xito":
            case "vipxito":
                goUIRoot.GetComponent<GameXito>().enabled = true;
                goUIRoot.GetComponent<GamePoker9>().enabled = false;
                break;
            default:
                Application.LoadLevel("SceneLogin");
                // The throw ends Start right after SceneLogin is requested, so the vip handling
                // below is skipped.
                throw new UnityException("--- Not attach game script yet");
        }

        // Any code containing "vip" shows the chip top-up object and hides the xu one, but only
        // when both references are assigned.
        if (BemContext.GetInstance().mInfo.currentGameCode.Contains("vip"))
        {
            if (goTopupChip != null && goTopupXu != null)
            {
                goTopupChip.SetActive(true);
                goTopupXu.SetActive(false);
            }
        }    
    }

    /// <summary>
    /// Returns the attached script for the current code, or null for an unknown code or when UI
    /// Root lacks that component.
    /// </summary>
    private GambCommon GetSceneScript()
    {
        Debug.Log("--------- gameCode " + BemContext.GetInstance().mInfo.currentGameCode);
        GameObject goUIRoot = GameObject.Find("UI Root");
        switch (BemContext.GetInstance().mInfo.currentGameCode)
        {
            case "tienlenmn":
            case "tienlenmndc":
            case "solotienlenmn":
            case "tienlenmnnhatantat":
            case "solotienlenmndc":
            case "viptienlenmn":
            case "viptienlenmndc":
                return goUIRoot.GetComponent<GameTienlen>();
            case "sam":
            case "solosam":
            case "vipsam":
                return goUIRoot.GetComponent<GameSam>();
            case "bacay":
            case "vipbacay":
                 return goUIRoot.GetComponent<GameBacay>();
            case "lieng":
            case "viplieng":
                return goUIRoot.GetComponent<GameLieng>();
            case "solophom":
            case "phom":
            case "vipphom":
                return goUIRoot.GetComponent<GamePhom>();
            case "bing":
            case "vipbing":
                return goUIRoot.GetComponent<GameMaubinh>();
            case "bacaychuong":
            case "vipbacaychuong":
                return goUIRoot.GetComponent<GameBacayChuong>();
            case "lieng9p":
            case "viplieng9p":
                return goUIRoot.GetComponent<GameLieng9>();
            case "xocdia":
            case "vipxocdia":
                return goUIRoot.GetComponent<GameXocdia>();
            case "poker":
            case "vippoker":
                return goUIRoot.GetComponent<GamePoker9>();
            case "xito":
            case "vipxito":
                return goUIRoot.GetComponent<GameXito>();
            case "baucua":
            case "vipbaucua":
                return goUIRoot.GetComponent<GameBaucua>();
            default:
                return null;
        }
    }

    /// <summary>
    /// Top-up objects switched in Start for vip codes; if either is unassigned, neither is touched.
    /// </summary>
    public GameObject goTopupXu;
    public GameObject goTopupChip;
    public void ButtonBackClick()
    {
        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            sceneScript.ButtonMenuClick();
        }
    }

    public void ButtonChatClick()
    {
        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            sceneScript.ShowChatInput();
        }
    }

    public void ButtonGuideClick()
    {
        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            // ShowGuideBaucua is called whatever the current game is.
            sceneScript.ShowGuideBaucua();
        }
    }

    public void ButtonAvatarClick(int clientPos)
    {

    }

    public void ButtonTopupClick()
    {
        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            sceneScript.ShowTopup();
        }
    }

    public void ButtonTopupChipClick()
    {
        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            // Same call as ButtonTopupClick.
            sceneScript.ShowTopup();
        }
    }



    /// <summary>
    /// Instantiates the PanelMessageBox prefab under UI Root and sets its text; nothing happens
    /// when UI Root is absent.
    /// </summary>
    public void ShowMessageBox(string message)
    {
        UnityEngine.Object goMB = Resources.Load("PanelMessageBox", typeof(UnityEngine.Object));
        GameObject goUIRoot = GameObject.Find("UI Root");
        if (goUIRoot == null) return;
        GameObject goMSGBox = NGUITools.AddChild(goUIRoot, (GameObject)goMB);
        MsgBoxScript msgBox = goMSGBox.GetComponent<MsgBoxScript>();
        msgBox.SetMessage(message);

    }

    public void ButtonInviteClick()
    {
        float timeDistanceBetweenClicks = 10;
        // A click within 10 seconds of the last accepted one shows a toast and is dropped; with
        // the last click at 100.0, a click at 105.0 is refused and one at 110.0 passes because 10
        // is not below 10.
        if (mLastInviteTime != 0 && Time.time - mLastInviteTime < timeDistanceBetweenClicks)
        {
            if (BemContext.GetInstance().mCurrentScence != null)
            {
                BemContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi 10s để thực hiện tiếp thao tác này");
            }
            return;
        }
        // The time is stored before the scene script is looked up, so even a click with no scene
        // script starts a new 10-second wait.
        mLastInviteTime = Time.time;

        GambCommon sceneScript = GetSceneScript();
        if (sceneScript != null)
        {
            sceneScript.LoadInviteList();
        }
    }
}
