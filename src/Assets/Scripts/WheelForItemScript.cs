/*
 * Spins a prize wheel and stops it on a piece chosen elsewhere. StartQuay resets the motion and
 * requests a result. Update then advances the angle with constant-acceleration formulas. Once
 * speed passes 500 and result is set, CalculateToStopByTarget plans the deceleration, and at zero
 * speed WheelGameForItemScript shows the prize message.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelForItemScript : MonoBehaviour {


    private float mCurrentAngle = 0;

    private bool mOnQuay = false;

    // for calculating
    private float a = 200;

    private float DEFAULT_A = 200;

    private float x0 = 0;

    private float w0 = 0;

    private float w = 0;

    private float t = 0;

    private float mSToStop = 0;

    private bool mOnStop = false;

    public int result = -1;

    public int numberQuay = 0;

    public GameObject goWheel;

    void Start()
    {
    }
    public void InitWheelPiece(List<string> list)
    {
        // With 8 items each piece spans 45 degrees and the pieces sit at 0, -45, -90 and so on. An
        // empty list adds no pieces.
        float degree = 360f / list.Count;
        float currentDegree = 0;

        // create new
        for (int i = 0; i < list.Count; i++)
        {
            var p = Resources.Load("MiniGame/WheelPiece",
                    typeof(Object));

            GameObject go = null;
            go = NGUITools.AddChild(goWheel, (GameObject)p);
            go.transform.Find("Label").gameObject.GetComponent<UILabel>().text = list[i];
            if (i % 2 == 1)
            {
                go.GetComponent<UISprite>().spriteName = "quay_layer_01";
            }
            go.transform.rotation = Quaternion.Euler(0, 0, currentDegree);
            currentDegree-= degree;
        }
    }

    void Update()
    {
        if (mOnQuay)
            quay(Time.deltaTime);
    }

    private void quay(float deltaTime)
    {
        t += deltaTime;
        w = w0 + a * t;

        if (w > 500 && !mOnStop && result != -1)
        {
            // Piece i sits at -i*perPiece, so turning the wheel to result*perPiece brings the
            // chosen piece back to angle zero.
            float perPiece = 360f / goWheel.transform.childCount;
            CalculateToStopByTarget(result * perPiece);
        }
        else if (mOnStop && w <= 0)
        {
            mOnQuay = false;
            t = 0;
            x0 = mCurrentAngle;
            GameObject.Find("UI Root").GetComponent<WheelGameForItemScript>().ShowMessageGift();
        }
        else
        {
            // While no result has arrived, acceleration is set to zero so the wheel holds its
            // speed.
            if (w > 500 && !mOnStop)
            {
                a = 0;
                w0 = w;
                x0 = mCurrentAngle;
            }
            mCurrentAngle = x0 + w0 * t + a * t * t / 2;
            goWheel.transform.rotation = Quaternion.Euler(0, 0, mCurrentAngle);
        }
    }

    private void CalculateToStopByTarget(float degree)
    {
        mOnStop = true;
        w0 = w;
        float currentTurn = ((int)mCurrentAngle/360);
        Debug.Log("CalculateToStopByTarget " + degree + " " + mCurrentAngle);
        // Adds ten full turns beyond the current one before the target. At angle 750 with target
        // 90, currentTurn is 2 and the distance is 12*360-750+90=3660, ending at 4410, which is 90
        // modulo 360.
        mSToStop = (currentTurn+10) * 360 - mCurrentAngle + degree;
        Debug.Log("CalculateToStopByTarget " + degree + " " +mCurrentAngle + "   " + mSToStop);

        x0 = mCurrentAngle;
        float t0 = 2 * mSToStop / w0;
        // This reduces to -w0*w0/(2*distance), the deceleration that takes speed w0 to zero over
        // exactly that distance. With w0=600 and 3660 degrees, t0 is 12.2 s and a is about -49.2.
        a = 2 * (mSToStop - w0 * t0) / (t0 * t0);
        t = 0;
    }

    public void StartQuay()
    {
        // Spins are refused while one is running or when no spins remain. WheelGameForItemScript
        // keeps numberQuay in step with its own count.
        if (mOnQuay || numberQuay <= 0)
            return;
        result = -1;
        BemContext.GetInstance().session.GetNapQuayResult();
        w0 = 0;
        w = 0;
        t = 0;
        a = DEFAULT_A;
        mSToStop = 0;
        mOnStop = false;
        mOnQuay = !mOnQuay;
    }

}
