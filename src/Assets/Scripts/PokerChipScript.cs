/*
 * A Unity chip shows a coin amount on its child label and animates itself: it pops in scale
 * whenever the amount changes, and it slides with a position tween when moved. A caller first
 * registers a listener and a destination kind through one of the SetFlying methods, then calls
 * MoveTo or Move. When the tween ends, OnTranslateDone places the chip on the stored target and
 * reports to the listener by kind, choosing the call by whether an amount was given. It may then
 * destroy the chip.
 */
using UnityEngine;

public class PokerChipScript : MonoBehaviour
{
    public long mKoin;
    private Vector2 nextTo;
    private FlyingChipListener listener;
    private bool destroyAfterMove;
    private int srv6hPos;
    private int srvPos;
    /// <summary>
    /// The value -1 means no amount was given, so OnTranslateDone calls the listener overloads that
    /// take no amount.
    /// </summary>
    private long koin = -1;
    private int pot;
    private int type;
    private int TYPE_FLY_TO_COMMON_POT = 1;
    /// <summary>
    /// This stays at its default 0, which is also the default of type, so a chip counts as flying
    /// to an individual pot until a setter changes it.
    /// </summary>
    private int TYPE_FLY_TO_IND_POT;
    private int TYPE_FLY_TO_AVA = 2;

    public void SetKoin(long koin)
    {
        mKoin = koin;
        string k = BemUtil.FormatCurrency(mKoin);
        transform.Find("LabelKoin").GetComponent<UILabel>().text = k;
        ScaleOn();
    }

    public void AddKoin(long koin)
    {
        SetKoin(mKoin + koin);
    }

    public void SetPostion(Vector2 pos)
    {
        float a = transform.Find("SpriteChip").GetComponent<UISprite>().width;
        // The chip is shifted right by a quarter of the chip sprite's width, so a width of 40 puts
        // it 10 units right of pos.x.
        transform.localPosition = new Vector2(pos.x + a / 4, pos.y);
    }

    public Vector2 GetSize()
    {
        float a = transform.Find("SpriteChip").GetComponent<UISprite>().width;
        // The width is the background sprite plus half the chip sprite, so 100 + 40 / 2 gives 120.
        float x = GetComponent<UISprite>().width + a / 2;
        float y = GetComponent<UISprite>().height;
        return new Vector2(x, y);
    }

    public void ScaleOn()
    {
        TweenScale tween = GetComponent<TweenScale>();
        // Resetting first makes a repeated SetKoin replay the pop from scale 1.5.
        tween.ResetToBeginning();
        tween.from = new Vector3(1.5f, 1.5f, 1.5f);
        tween.to = new Vector3(1f, 1f, 1f);
        tween.duration = 0.2f;
        tween.PlayForward();
    }

    public void MoveTo(Vector2 to)
    {
        Move(transform.localPosition, to);
    }

    public void MoveTo(Vector2 to, float duration)
    {
        Move(transform.localPosition, to, duration);
    }

    public void Move(Vector2 from, Vector2 to)
    {
        // The duration is chosen by distance: under 120 gives 0.3s, under 320 gives 0.4s, and
        // anything else gives 0.5s, so a distance of 200 takes 0.4s.
        float dist = Vector2.Distance(from, to);
        float duration = 0.5f;
        if (dist < 120)
        {
            duration = 0.3f;
        }
        else if (dist < 320)
        {
            duration = 0.4f;
        }
        Move(from, to, duration);
    }

    public void Move(Vector2 from, Vector2 to, float duration)
    {
        TweenPosition tween = GetComponent<TweenPosition>();
        tween.from = from;
        tween.to = to;
        tween.duration = duration;
        // This is kept so OnTranslateDone can place the chip exactly on the target when the tween
        // ends.
        nextTo = to;
        tween.PlayForward();
    }

    public void OnTranslateDone()
    {
        TweenPosition tween = GetComponent<TweenPosition>();
        // Resetting lets the next PlayForward start again from the beginning.
        tween.ResetToBeginning();
        transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
        if (listener != null)
        {
            // A kind of TYPE_FLY_TO_AVA matches neither branch, so it gets no listener call.
            if (koin == -1)
            {
                if (type == TYPE_FLY_TO_IND_POT)
                {
                    listener.FlyingToIndividualPotDone(srv6hPos, srvPos);
                }
                else if (type == TYPE_FLY_TO_COMMON_POT)
                {
                    listener.FlyingToCommonPotDone(pot);
                }
            }
            else
            {
                if (type == TYPE_FLY_TO_IND_POT)
                {
                    listener.FlyingToIndividualPotDone(srv6hPos, srvPos, koin);
                }
                else if (type == TYPE_FLY_TO_COMMON_POT)
                {
                    listener.FlyingToCommonPotDone(pot, koin);
                }
            }
        }
        // This runs after the listener has been notified.
        if (destroyAfterMove)
        {
            Destroy(gameObject);
        }
    }

    public void SetFlyingListener(FlyingChipListener listener, bool destroy, int srv6hPos, int srvPos)
    {
        this.listener = listener;
        this.destroyAfterMove = destroy;
        this.srv6hPos = srv6hPos;
        this.srvPos = srvPos;
        this.type = TYPE_FLY_TO_IND_POT;
    }

    public void SetFlyingListener(FlyingChipListener listener, bool destroy, int srv6hPos, int srvPos, long koin)
    {
        this.listener = listener;
        this.destroyAfterMove = destroy;
        this.srv6hPos = srv6hPos;
        this.srvPos = srvPos;
        // The amount-less setters do not set koin back to -1, so a value set here carries over to
        // later flights.
        this.koin = koin;
        this.type = TYPE_FLY_TO_IND_POT;
    }

    public void SetFlyingToCommonPotListener(FlyingChipListener listener, bool destroy, int pot)
    {
        this.listener = listener;
        this.destroyAfterMove = destroy;
        this.pot = pot;
        this.type = TYPE_FLY_TO_COMMON_POT;
    }

    public void SetFlyingToCommonPotListener(FlyingChipListener listener, bool destroy, int pot, long koin)
    {
        this.listener = listener;
        this.destroyAfterMove = destroy;
        this.pot = pot;
        this.koin = koin;
        this.type = TYPE_FLY_TO_COMMON_POT;
    }

    public void SetFlyingToAvatarListener(FlyingChipListener listener, bool destroy)
    {
        this.listener = listener;
        this.destroyAfterMove = destroy;
        this.type = TYPE_FLY_TO_AVA;
    }
}
