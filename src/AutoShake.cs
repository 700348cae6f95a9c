/*
 * Pulses the object's scale along an animation curve for about 0.3 s after TakeShake, then
 * restores the scale captured at Start.
 */
using UnityEngine;

public class AutoShake : MonoBehaviour {


    [SerializeField]
    private AnimationCurve animationCurve;
    [SerializeField,Range(0,10)]
    private float speed;

    private Vector3 curScale;
    float mTime;

    // Use this for initialization
    void Start()
    {
        animationCurve.postWrapMode = WrapMode.PingPong;

        curScale = transform.localScale;

    }
    public void TakeShake()
    {
        // Repeats every 0.03 s; calling again while a shake runs replaces its repeat.
        CancelInvoke("Shake");
        InvokeRepeating("Shake", 0, 0.03f);

    }

    void Shake()
    {
        mTime += Time.deltaTime;
        // With speed 2 at mTime 0.2 the curve is read at 0.4; PingPong mirrors reads past its last
        // key.
        transform.localScale = curScale * animationCurve.Evaluate(mTime * speed);

        if (mTime > 0.3f)
        {
            mTime = 0;
            transform.localScale = curScale;
            CancelInvoke("Shake");
        }

    }
}
