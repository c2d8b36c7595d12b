/*
 * Runs a short visual effect that removes its own GameObject when done. Move tweens the position
 * for 0.8 s, then FinishedMove waits 2 s, fades the alpha from 1 to 0.1 in 0.5 s, and
 * FinishedAlpha destroys the object. BigBoom shrinks the scale from 2 to 1 in 0.5 s, then
 * FinishedScale waits timeToKill seconds and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class EffectBaseScript : MonoBehaviour
{
    /// <summary>
    /// Seconds that DelayKill waits after the scale tween; it is 3 unless BigBoom(float) sets it.
    /// </summary>
    float timeToKill = 3;
	
    public void SetPostion(Vector2 pos)
    {
        transform.localPosition = pos;
    }

    public Vector2 GetPosition()
    {
        return transform.localPosition;
    }

    public void MoveTo(Vector2 to)
    {
        Move(new Vector2(transform.localPosition.x, transform.localPosition.y), to);
    }

    public void Move(Vector2 from, Vector2 to)
    {
        TweenPosition tweenPos = GetComponent<TweenPosition>();
        // Without a TweenPosition nothing moves and no removal is set up.
        if (tweenPos == null)
            return;
        tweenPos.from = from;
        tweenPos.to = to;
        tweenPos.duration = 0.8f;

        // The callback is named by string, so renaming FinishedMove breaks the chain. Each call
        // adds another handler to onFinished.
        tweenPos.onFinished.Add(new EventDelegate(this, "FinishedMove"));
        tweenPos.PlayForward();
    }

    public void BigBoom(float time) {
        TweenScale tweenScale = GetComponent<TweenScale>();
        if (tweenScale == null)
            return;
        tweenScale.ResetToBeginning();
        tweenScale.from = new Vector3(2f,2f,2f);
        tweenScale.to = new Vector3(1f,1f,1f);
        tweenScale.duration = 0.5f;

        tweenScale.onFinished.Add(new EventDelegate(this, "FinishedScale"));
        // Set before playing, so DelayKill reads this value once the scale tween ends.
        timeToKill = time;
        tweenScale.PlayForward();
    }

    public void BigBoom() {
        TweenScale tweenScale = GetComponent<TweenScale>();
        if (tweenScale == null)
            return;
        tweenScale.ResetToBeginning();
        tweenScale.from = new Vector3(2f, 2f, 2f);
        tweenScale.to = new Vector3(1f, 1f, 1f);
        tweenScale.duration = 0.5f;
        
        tweenScale.onFinished.Add(new EventDelegate(this, "FinishedScale"));
        
        tweenScale.PlayForward();
    }

    public IEnumerator FadeAway(float from, float to)
    {
        yield return new WaitForSeconds(2);
        TweenAlpha tweenAlpha = GetComponent<TweenAlpha>();
        // Without a TweenAlpha the object is never destroyed along this path.
        if (tweenAlpha != null)
        {
            tweenAlpha.from = from;
            tweenAlpha.to = to;
            tweenAlpha.duration = 0.5f;

            tweenAlpha.onFinished.Add(new EventDelegate(this, "FinishedAlpha"));
            tweenAlpha.PlayForward();
        }
    }

    public void FinishedMove()
    {
        StartCoroutine(FadeAway(1f, 0.1f));
    }

    public void FinishedAlpha()
    {
        Destroy(gameObject);
    }

    public void FinishedScale()
    {
        StartCoroutine(DelayKill());
    }

    public IEnumerator DelayKill() {
        yield return new WaitForSeconds(timeToKill);
        Destroy(gameObject);
    }
}
