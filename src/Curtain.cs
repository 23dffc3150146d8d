using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 前景スプライト用の幕
/// </summary>
public class Curtain : MonoBehaviour
{
    /// <summary>
    /// 画面表示してから経過した時間
    /// </summary>
    private float sinceCreate;

    /// <summary>
    /// フェードアウトしてから経過した時間
    /// </summary>
    private float sinceFadeout = 1000f;

    /// <summary>
    /// フェードの時間
    /// </summary>
    public float FadeTime = 1f;

    /// <summary>
    /// 制御対象のImage
    /// </summary>
    private Image img;

    /// <summary>
    /// フェードの度合い
    /// </summary>
    private float alpha = 1f;

    // Use this for initialization
    void Start()
    {
        img = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (sinceCreate < FadeTime)
        {
            sinceCreate += Time.deltaTime;
            Color c = img.color;
            // Alpha falls linearly from 1 to 0. With FadeTime 1, it is 0.75 at 0.25 seconds. The
            // clamp below catches deltaTime overshoot.
            c.a = 1f - sinceCreate / FadeTime;
            c.a = c.a < 0f ? 0f : c.a;
            img.color = c;
            if (sinceCreate >= FadeTime)
            {
                // Deactivating stops Update, so Fadeout has to reactivate the object before its
                // branch can run.
                gameObject.SetActive(false);
            }
        }
        else if (sinceFadeout < FadeTime)
        {
            sinceFadeout += Time.deltaTime;
            Color c = img.color;
            // Runs only after the opening fade has finished, because that branch takes precedence.
            c.a = sinceFadeout / FadeTime;
            c.a = c.a > 1f ? 1f : c.a;
            img.color = c;
        }
    }

    public void Fadeout()
    {
        gameObject.SetActive(true);
        sinceFadeout = 0f;
    }

    public void Fadein()
    {
        sinceCreate = 0f;
        // A value far above FadeTime keeps the fade-out branch idle until Fadeout resets it.
        sinceFadeout = 1000f;
    }
}
