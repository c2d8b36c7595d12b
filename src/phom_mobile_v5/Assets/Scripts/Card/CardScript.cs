/*
 * Drives one card sprite: it maps a numeric card id to a sprite name, shows or hides overlay
 * children for the black, selected and catched states, and animates the card with the NGUI
 * position, rotation and scale tweens on the same object. Moves pick a duration from the distance
 * and remember the target in nextTo; TranslateDone later snaps the card to that target, applies a
 * pending depth and may destroy the card. A flip is two chained scale tweens: FlipToCardId
 * squashes the card, ScaleDone swaps the face and expands it, and FlipDone shows the overlay
 * requested in stateAfterFlip.
 */
using UnityEngine;
using System;
using System.Collections;

public class CardScript : MonoBehaviour
{
    /// <summary>
    /// -10 lies outside 0..51, so SetCardId draws a card with this id as its back.
    /// </summary>
    public int cardId = -10;
    public GameObject goCanCatch;
	public bool selected = false;
    /// <summary>
    /// The remembered scale lets a flip squash the card and restore its width around its current
    /// size.
    /// </summary>
    public float mCurrentScale = 1f;
    public bool isCatched = false;
    public int depthAfterMove = 1;
    public bool setDepthAfterMove = false;
    EventDelegate ScaleCallback;

	/// <summary>
	/// Sprite names indexed by card id, with four suits per rank: id = rank * 4 + suit, so id 5 is
	/// card_2_c and id 51 is card_k_d.
	/// </summary>
	private static string[] arrCardName = {"card_a_s", "card_a_c", "card_a_h", "card_a_d",
									"card_2_s", "card_2_c", "card_2_h", "card_2_d", 
									"card_3_s", "card_3_c", "card_3_h", "card_3_d",
									"card_4_s", "card_4_c", "card_4_h", "card_4_d",
									"card_5_s", "card_5_c", "card_5_h", "card_5_d",
									"card_6_s", "card_6_c", "card_6_h", "card_6_d",
									"card_7_s", "card_7_c", "card_7_h", "card_7_d",
									"card_8_s", "card_8_c", "card_8_h", "card_8_d",
									"card_9_s", "card_9_c", "card_9_h", "card_9_d",
									"card_t_s", "card_t_c", "card_t_h", "card_t_d",
									"card_j_s", "card_j_c", "card_j_h", "card_j_d",
									"card_q_s", "card_q_c", "card_q_h", "card_q_d",
									"card_k_s", "card_k_c", "card_k_h", "card_k_d"};
    /// <summary>
    /// Values that FlipToCardId(int, int) accepts as stateAfterFlip; FlipDone shows the selected
    /// sprite for 1 and the black overlay for 2.
    /// </summary>
    public static int STATE_SELECTED = 1;
    public static int STATE_UN_SELECTED = 2;
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void ShowBlackOverlay(bool show)
    {
        // The child is looked up by name on each call, so a SpriteBlack child must exist under
        // this card.
        GameObject childSprite = transform.Find("SpriteBlack").gameObject;
        childSprite.SetActive(show);
    }

    public void ShowSelected(bool show)
    {
        GameObject childSprite = transform.Find("SpriteSelected").gameObject;
        childSprite.SetActive(show);
    }

    public void SetCatched()
    {
        isCatched = true;
        GameObject childSprite = transform.Find("SpriteCatched").gameObject;
        childSprite.SetActive(true);
    }

    public void SetScale(float scale)
    {
        mCurrentScale = scale;
        gameObject.transform.localScale = new Vector3(scale,scale,scale);
    }

    public Vector2 GetPostion()
    {
        return gameObject.transform.localPosition;
    }

    public void SetPostion(Vector2 vector)
    {
        gameObject.transform.localPosition = vector;
    }

    /// <summary>
    /// These are coroutines, so they must be started with StartCoroutine; the delay passes before
    /// the move begins.
    /// </summary>
    public IEnumerator MoveToAfterDelay(Vector2 to, float delay, int depthOnMove, int depthAfterMove)
    {
        yield return new WaitForSeconds(delay);
        MoveTo(to,depthOnMove,depthAfterMove);
    }

    public IEnumerator MoveToAfterDelay(Vector2 to, float delay)
    {
        yield return new WaitForSeconds(delay);
        MoveTo(to);
    }

    public IEnumerator MoveToAfterDelay(Vector2 to, float degreeRotate, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Uses the same distance-to-duration rule as Move, and runs the rotation over the same
        // time so that both tweens end together.
        float dis = Vector2.Distance(transform.localPosition, to);
        float time = 0.4f;
        if (dis < 116)
        {
            time = 0.2f;
        }
        else if (dis < 232)
        {
            time = 0.3f;
        } 
        else
        {
            time = 0.4f;
        }
        MoveTo(to, time);
        RotateTo(degreeRotate, time);
    }

    public void MoveTo(Vector2 to, float duration)
    {
        Vector2 from = transform.localPosition;
        Move(from, to, duration);
    }

    public void MoveTo(Vector2 to)
    {
        Vector2 from = transform.localPosition;
        Move(from, to);
    }

    public void MoveTo(Vector2 to, int depthOnMove, int depthAfterMove)
    {
        // The depth change is split: depthOnMove applies now and depthAfterMove only when
        // TranslateDone runs, so the card can sit above the others while it travels.
        SetDepth(depthOnMove);
        setDepthAfterMove = true;
        this.depthAfterMove = depthAfterMove;
        Vector2 from = transform.localPosition;
        Move(from, to);
    }

	public void Move(Vector2 from, Vector2 to)
    {
        // Duration by distance: under 116 gives 0.2 s, under 232 gives 0.3 s, and anything else
        // 0.4 s. For example, a 150 unit move takes 0.3 s.
        float dis = Vector2.Distance(from, to);
        float time = 0.4f;
        if (dis < 116)
        {
            time = 0.2f;
        }
        else if (dis < 232)
        {
            time = 0.3f;
        }
        else
        {
            time = 0.4f;
        }
        Move(from, to, time);
    }

    public bool destroyAfterMove = false;
    public void MoveTo(Vector2 to, bool destroy)
    {
        // When destroy is true, TranslateDone removes the card object after the move; the field
        // also stays set for later moves.
        destroyAfterMove = destroy;
        Vector2 from = transform.localPosition;
        Move(from, to);
	}
    public void Move(Vector2 from, Vector2 to, float duration)
    {
        // Reuses the single TweenPosition on the object; nextTo keeps the target so that
        // TranslateDone can place the card there exactly.
        TweenPosition tweenPosition = GetComponent<TweenPosition>();

        tweenPosition.from = from;
        tweenPosition.to = to;
        tweenPosition.duration = duration;
        nextTo = to;
        tweenPosition.PlayForward();
	}

    public void RotateTo(float degreeTo, float duration)
    {
        TweenRotation tweenRotation = GetComponent<TweenRotation>();
        // The rotation always starts from 0 degrees, not from the current angle.
        tweenRotation.from = new Vector3(0, 0, 0);
        tweenRotation.to = new Vector3(0, 0, degreeTo);
        tweenRotation.duration = duration;
        tweenRotation.PlayForward();
    }

    public void RotateTo(float degreeTo)
    {
        RotateTo(degreeTo, 0.4f);
    }

    public void SetDepth(int depth)
    {
        // The overlays stack above the card in a fixed order. With depth 10, the card is at 10,
        // grey at 11, black at 12, selected at 13 and catched at 14.
        UISprite uiSpriteCard = gameObject.GetComponent<UISprite>();
        uiSpriteCard.depth = depth;

        UISprite grey = this.transform.Find("SpriteGrey").GetComponent<UISprite>();
        grey.depth = depth + 1;

        UISprite uiSpriteEffect = this.transform.Find("SpriteBlack").GetComponent<UISprite>();
        uiSpriteEffect.depth = depth + 2;

        UISprite uiSpriteSelect = this.transform.Find("SpriteSelected").GetComponent<UISprite>();
        uiSpriteSelect.depth = depth + 3;

        UISprite uiSpriteCatch = this.transform.Find("SpriteCatched").GetComponent<UISprite>();
        uiSpriteCatch.depth = depth + 4;
    }

    Vector2 nextTo;
    bool onFlip = false;
    public void TranslateDone()
    {
        // Resets the position tween and sets the final position with z set to 0. It then applies
        // any depth queued by MoveTo(to, depthOnMove, depthAfterMove) and, if destroyAfterMove is
        // set, destroys the card.
        TweenPosition tweenPosition = GetComponent<TweenPosition>();
        tweenPosition.ResetToBeginning();
        transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
        UISprite uiSpriteCard = gameObject.GetComponent<UISprite>();
        if (setDepthAfterMove)
        {
            setDepthAfterMove = false;
            SetDepth(depthAfterMove);
        }
        if(destroyAfterMove)
        {
            Destroy(gameObject);
        }
    }

    public void RotateDone()
    {

    }

    public void FlipToCardId(int aCardId, int state)
    {
        stateAfterFlip = state;
        FlipToCardId(aCardId);
    }

    int tmpCardId = -1;
    int stateAfterFlip = 0; //nothing
    public void FlipToCardId(int aCardId)
    {
        // A flip requested while onFlip is set is ignored, including its card id.
        if (onFlip)
        {
            return;
        }
        onFlip = true;
        tmpCardId = aCardId;
        // cardId changes at once, but the sprite keeps the old face until ScaleDone calls
        // SetCardId with tmpCardId.
        cardId = aCardId;
        TweenScale tweenScale = GetComponent<TweenScale>();
        gameObject.transform.localScale = new Vector3(mCurrentScale, mCurrentScale, mCurrentScale);
        tweenScale.ResetToBeginning();
        tweenScale.duration = 0.2f;
        tweenScale.from = new Vector3(mCurrentScale, mCurrentScale, mCurrentScale);
        // Only x shrinks, to 0.02, so the card looks edge-on at the midpoint of the flip.
        tweenScale.to = new Vector3(0.02f, mCurrentScale, mCurrentScale);
        tmp = new EventDelegate(this.ScaleDone);
        tweenScale.onFinished.Add(tmp);
        tweenScale.PlayForward();
    }

    public void ScaleDone()
    {
        // The face is swapped while the card is edge-on, and then x is tweened from 0.02 back to
        // mCurrentScale over another 0.2 s, chaining to FlipDone.
        SetCardId(tmpCardId);
        TweenScale tweenScale = GetComponent<TweenScale>();
        tweenScale.RemoveOnFinished(new EventDelegate(this.ScaleDone));
        tweenScale.ResetToBeginning();
        gameObject.transform.localScale = new Vector3(0.02f, mCurrentScale, mCurrentScale);
        tweenScale.duration = 0.2f;
        tweenScale.from = new Vector3(0.02f, mCurrentScale, mCurrentScale);
        tweenScale.to = new Vector3(mCurrentScale, mCurrentScale, mCurrentScale);
        tmp = new EventDelegate(this.FlipDone);
        tweenScale.onFinished.Add(tmp);
        tweenScale.PlayForward();
        // onFlip clears here, when the expanding half starts, so a new flip can begin before this
        // one finishes.
        onFlip = false;
    }

    EventDelegate tmp;
    public void FlipDone()
    {
        TweenScale tweenScale = GetComponent<TweenScale>();
        tweenScale.RemoveOnFinished(new EventDelegate(this.FlipDone));
        // A state of 0 leaves the overlays as they are.
        switch (stateAfterFlip)
        {
            case 0:
                break;
            case 1://state selected
                  
                  ShowSelected(true);
                  break;
              case 2://state unselected
                ShowBlackOverlay(true);
                  break;
        }
    }

    public Rect GetCardRect()
    {
        Rect cardRect = new Rect();
        // x and y come from the local position, and the size comes from the sprite's width and
        // height.
        cardRect.x = this.transform.localPosition.x;
        cardRect.y = this.transform.localPosition.y;
        UISprite uiSpriteCard = gameObject.GetComponent<UISprite>();
        cardRect.width = uiSpriteCard.width;
        cardRect.height = uiSpriteCard.height;

        return cardRect;
    }

    public void SetCardId(int aCardId)
    {
        cardId = aCardId;
        string[] names = arrCardName;
        // For game codes containing xito, hearts and diamonds swap places within each rank; for
        // example, id 6 names card_2_d instead of card_2_h.
        if (BemContext.GetInstance().mInfo.currentGameCode.Contains("xito"))
        {
            names = new string[] {"card_a_s", "card_a_c", "card_a_d", "card_a_h",
									"card_2_s", "card_2_c", "card_2_d", "card_2_h", 
									"card_3_s", "card_3_c", "card_3_d", "card_3_h",
									"card_4_s", "card_4_c", "card_4_d", "card_4_h",
									"card_5_s", "card_5_c", "card_5_d", "card_5_h",
									"card_6_s", "card_6_c", "card_6_d", "card_6_h",
									"card_7_s", "card_7_c", "card_7_d", "card_7_h",
									"card_8_s", "card_8_c", "card_8_d", "card_8_h",
									"card_9_s", "card_9_c", "card_9_d", "card_9_h",
									"card_t_s", "card_t_c", "card_t_d", "card_t_h",
									"card_j_s", "card_j_c", "card_j_d", "card_j_h",
									"card_q_s", "card_q_c", "card_q_d", "card_q_h",
									"card_k_s", "card_k_c", "card_k_d", "card_k_h"};
        }
        
        UISprite childSprite = (UISprite)GetComponent("UISprite");
        // Ids outside 0..51, such as -10 or -1, show the card back.
        if (cardId >= 0 && cardId <= 51)
        {
            childSprite.spriteName = names[cardId];
        }
        else
        {
            childSprite.spriteName = "card_back";
        }
    }


    public void SetSelectedCard(float yCardSelect)
    {
        selected = true;
        MoveTo(new Vector2(transform.localPosition.x, yCardSelect));
    }

    public void ToggleSelectCard(float yCardNormal, float yCardSelect)
    {
        // Moves only along y and keeps x; the selected flag flips right after the move starts.
        if (selected)
        {
            MoveTo(new Vector2(transform.localPosition.x, yCardNormal));
        }
        else
        {
            MoveTo(new Vector2(transform.localPosition.x, yCardSelect));
        }
        selected = !selected;
	}
    public void TurnOnCanCatch()
    {
        goCanCatch.SetActive(true);
    }

    public void TurnOffCanCatch()
    {
        goCanCatch.SetActive(false);
    }
    public void CatchCard()
    {
        // Does nothing if there is no UI Root object or no GamePhom on it; otherwise it passes the
        // catch to GamePhom.CatchCard.
        GameObject goRoot = GameObject.Find("UI Root");
        if (goRoot == null)
        {
            return;
        }
        GamePhom gamePhom = goRoot.GetComponent<GamePhom>();
        if (gamePhom == null)
        {
            return;
        }

        gamePhom.CatchCard();
    }
}
