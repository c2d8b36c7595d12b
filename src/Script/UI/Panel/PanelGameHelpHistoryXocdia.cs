/*
 * Pages through instruction images for one of two games, chosen by the current game code: three
 * pages when it contains baucua, four when it contains xocdia. indexHistory tracks the page.
 * NextHistory and PreviewHistory move it, swap the background sprite and switch the previous and
 * next button sprites to their hover variants on the first and last page. Start stretches the
 * background to the screen width and shows page 1. CloseMessageBox destroys the object and then
 * runs the close callback if one is set.
 */
using System;
using com.alvibex.IAP;
using bem.proto;
using com.bemxh.util;
using com.bemxh.proto;
using com.oh.processor;
using ExitGames.Client.Photon;
using UnityEngine;

public class PanelGameHelpHistoryXocdia : MonoBehaviour
{
    EventDelegate mBoxCloseCallback;
	public GameObject next;
	public GameObject preview;
	public GameObject bgr;

	/// <summary>
	/// 1-based page number: 1 to 3 for baucua, 1 to 4 for xocdia.
	/// </summary>
	int indexHistory = 1;
	string spriteName2 = "bc_help2";
	string spriteName1 = "bc_help1";
	string spriteName3 = "bc_help3";

	string spriteXd1 = "xd_help_1";
	string spriteXd2 = "xd_help_2";
	string spriteXd3 = "xd_help_3";
	string spriteXd4 = "xd_help_4";

	/// <summary>
	/// The hover variants mark the edge pages: previewSprite_hover on page 1 and nextSprite_hover
	/// on the last page.
	/// </summary>
	string previewSprite_hover = "xd_help_preview_hover";
	string previewSprite = "xd_help_preview";
	string nextSprite_hover = "xd_help_next_hover";
	string nextSprite = "xd_help_next";
    // Use this for initialization
    void Start()
    {
		// Width of a 640-high layout at the camera's aspect; at 16:9 that is about 1137.
		float screenWidth = 640 * UICamera.mainCamera.aspect;
		UISprite bgrSprite = bgr.GetComponent<UISprite> ();
		bgrSprite.width = (int)screenWidth;
		if (BemContext.GetInstance ().mInfo.currentGameCode.Contains ("baucua")) {
			bgr.GetComponent<UISprite> ().spriteName = spriteName1;
		} else {
			bgr.GetComponent<UISprite> ().spriteName = spriteXd1;
		}
    }

	// Update is called once per frame
	void Update () 
	{

	}

	public void CloseMessageBox()
	{
        // Unity defers Destroy to the end of the frame, so the callback below still runs.
        this.indexHistory = 1;
		Destroy (gameObject);
		if (mBoxCloseCallback != null)
		{
			mBoxCloseCallback.Execute();
		}
	}

	public void NextHistory()
	{
		// For baucua the index rises only after the next page is drawn, so page 3 is the ceiling
		// and further taps do nothing.
		if (BemContext.GetInstance ().mInfo.currentGameCode.Contains ("baucua")) {
		if (indexHistory == 1) {
			bgr.GetComponent<UISprite> ().spriteName = spriteName2;
			preview.GetComponent<UISprite> ().spriteName = previewSprite;
			next.GetComponent<UISprite> ().spriteName = nextSprite;
			indexHistory++;
		} else if (indexHistory == 2) {
			bgr.GetComponent<UISprite> ().spriteName = spriteName3;
			preview.GetComponent<UISprite> ().spriteName = previewSprite;
			next.GetComponent<UISprite> ().spriteName = nextSprite_hover;
			indexHistory++;
		} else if (indexHistory == 3) {
			
		}
		} else if (BemContext.GetInstance ().mInfo.currentGameCode.Contains ("xocdia")) {
			// For xocdia the index rises first, capped at 4, and then the page is redrawn; a tap
			// on page 4 just redraws page 4.
			if (indexHistory < 4) {
				indexHistory++;
			}
			if (indexHistory == 2) {
				bgr.GetComponent<UISprite> ().spriteName = spriteXd2;
				preview.GetComponent<UISprite> ().spriteName = previewSprite;
				next.GetComponent<UISprite> ().spriteName = nextSprite;
			} else if (indexHistory == 3) {
				bgr.GetComponent<UISprite> ().spriteName = spriteXd3;
				preview.GetComponent<UISprite> ().spriteName = previewSprite;
				next.GetComponent<UISprite> ().spriteName = nextSprite;
			} else if (indexHistory == 4) {
				bgr.GetComponent<UISprite> ().spriteName = spriteXd4;
				preview.GetComponent<UISprite> ().spriteName = previewSprite;
				next.GetComponent<UISprite> ().spriteName = nextSprite_hover;
			}
		}
	}

	public void PreviewHistory()
	{
		// From page 2 or 3 it steps back and draws the target page; on page 1 it does nothing.
		if (BemContext.GetInstance ().mInfo.currentGameCode.Contains ("baucua")) {
			if (indexHistory == 1) {
			} else if (indexHistory == 2) {
	        	bgr.GetComponent<UISprite> ().spriteName = spriteName1;
	        	preview.GetComponent<UISprite> ().spriteName = previewSprite_hover;
	        	next.GetComponent<UISprite> ().spriteName = nextSprite;
				indexHistory--;
			} else if (indexHistory == 3) {
		    	bgr.GetComponent<UISprite> ().spriteName = spriteName2;
		   		preview.GetComponent<UISprite> ().spriteName = previewSprite;
		    	next.GetComponent<UISprite> ().spriteName = nextSprite_hover;
				indexHistory--;
			} else if (indexHistory == 4) {
		    	bgr.GetComponent<UISprite> ().spriteName = spriteName3;
		    	preview.GetComponent<UISprite> ().spriteName = previewSprite;
		    	next.GetComponent<UISprite> ().spriteName = nextSprite_hover;
				indexHistory--;
			}
   		} else if (BemContext.GetInstance ().mInfo.currentGameCode.Contains ("xocdia")) {
			// The index drops first, floored at 1, and then the current page is redrawn.
			if (indexHistory > 1) {
				indexHistory--;
			}
			if (indexHistory == 1) {
				bgr.GetComponent<UISprite> ().spriteName = spriteXd1;
				preview.GetComponent<UISprite> ().spriteName = previewSprite_hover;
				next.GetComponent<UISprite> ().spriteName = nextSprite;
			} else if (indexHistory == 2) {
				bgr.GetComponent<UISprite> ().spriteName = spriteXd2;
				preview.GetComponent<UISprite> ().spriteName = previewSprite;
				next.GetComponent<UISprite> ().spriteName = nextSprite;
			} else if (indexHistory == 3) {
				bgr.GetComponent<UISprite> ().spriteName = spriteXd3;
				preview.GetComponent<UISprite> ().spriteName = previewSprite;
				next.GetComponent<UISprite> ().spriteName = nextSprite;
			} else if (indexHistory == 4) {
				bgr.GetComponent<UISprite> ().spriteName = spriteXd4;
				preview.GetComponent<UISprite> ().spriteName = previewSprite;
				next.GetComponent<UISprite> ().spriteName = nextSprite_hover;
			}
    	}
	}
}
