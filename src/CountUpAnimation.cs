/*
 * Animates a UI Text from one integer to another, either over a set time or by a fixed step per
 * frame. An Exec method stores the values and picks the mode, and Update then advances the count
 * each frame. When the count reaches the end value it stops and fires the completion callback
 * once. SkipAnimation jumps straight to the end value and fires any pending callback.
 */
using UnityEngine;
using UnityEngine.UI;
public class CountUpAnimation : MonoBehaviour
{

    [SerializeField]
    private Text text;

    /// <summary>通過時間</summary>
    private float timer;
    /// <summary>開始値</summary>
    private int before;
    /// <summary>終了値</summary>
    private int after;

    private int displayCount;

    /// <summary>加算値</summary>
    private int speed;

    private float duration;

    private bool countStart;

    private bool countEnd;

    private bool flgDuration;

    public delegate void OnComplete();
    public OnComplete onCompleteCallback;


    /// <summary>
    /// Time mode works the shown value out again from the elapsed timer on every frame, so
    /// displayCount needs no reset here.
    /// </summary>
    public void ExecAnimationByDuration(
        int _before, int _after, float _duration, OnComplete callback)
    {
        this.before = _before;
        this.after = _after;
        this.duration = _duration;

        this.countStart = true;
        this.countEnd = false;
        this.timer = 0;
        this.flgDuration = true;
        this.onCompleteCallback = callback;
    }
    /// <summary>
    /// Step mode adds speed once per frame, so how long it runs depends on frame rate: from 0 to 10
    /// with speed 3 it shows 3, 6, 9, then 10 on the fourth frame.
    /// </summary>
    public void ExecAnimationBySpeed(int _before, int _after, int _speed,
        OnComplete callback)
    {
        this.before = _before;
        this.after = _after;
        this.displayCount = before;
        this.speed = _speed;

        this.countStart = true;
        this.countEnd = false;
        this.flgDuration = false;
        this.onCompleteCallback = callback;
    }

    public void SkipAnimation(int _before, int _after)
    {
        this.before = _before;
        this.after = _after;
        this.displayCount = _after;
        this.text.text = displayCount.ToString();

        this.countStart = false;
        this.countEnd = true;

        // The callback is cleared after it runs, so a later Update or another skip cannot fire it
        // again.
        if (onCompleteCallback != null)
        {
            this.onCompleteCallback();
            this.onCompleteCallback = null;
        }
    }

    void Update()
    {
        if (!countStart)
        {
            return;
        }

        if (flgDuration)
        {
            countUpByDuration();
        }
        else
        {
            countUpBySpeed();
        }
    }

    private void countUpByDuration()
    {
        timer += Time.deltaTime;
        // Lerp clamps its factor to 0..1, so once timer reaches duration the value equals after;
        // for example, 0 to 100 over 2 seconds at timer 0.5 gives 25.
        displayCount = Mathf.Min(
            Mathf.FloorToInt(Mathf.Lerp(before, after, timer / duration)),
            after);
        this.text.text = displayCount.ToString();

        if (displayCount >= after)
        {
            countStart = false;
            countEnd = true;
            if (onCompleteCallback != null)
            {
                this.onCompleteCallback();
                this.onCompleteCallback = null;
            }
        }
    }

    private void countUpBySpeed()
    {
        displayCount = Mathf.Min(displayCount + speed, after);
        this.text.text = displayCount.ToString();

        if (displayCount >= after)
        {
            countStart = false;
            countEnd = true;
            if (onCompleteCallback != null)
            {
                this.onCompleteCallback();
                this.onCompleteCallback = null;
            }
        }
    }
}
