/*
 * Opens a Twitter compose page with a rotating localized message and hides the button. If the app
 * then loses focus and regains it, AdvertisingTV.Instance.GetDiamond is called. A click alone does
 * nothing until that focus round trip.
 */
using UnityEngine;

public class WebTwitter : MonoBehaviour
{
    [SerializeField]
    public GameObject playButton;

    // ボタン押したかフラグ
    private bool isClickedButton = false;
    // 広告演出のフラグ
    private bool animationFlage = false;

    /// <summary>
    /// Twitterボタンをクリック
    /// </summary>
	public void OnClickButton()
	{
        // ボタン押したフラグON
        isClickedButton = true;

        // Escaping keeps the newline and '#' in the text from breaking the query string.
        Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(GetText()));
        
        // ボタン削除
        playButton.SetActive(false);
    }

    /// <summary>
    /// つぶやく文章を返却
    /// </summary>
    private string GetText()
    {
        // Stores cnt modulo TWITTER_MAX_KIND, so cnt cycles 1..max; with max 3: 1, 2, 3, 1.
        int cnt = PlayerPrefs.GetInt("TWITTER_TEXT_KEY", 0) + 1;
        PlayerPrefs.SetInt("TWITTER_TEXT_KEY",(cnt % Wire.Define.TWITTER_MAX_KIND));

        string link = " #WireCat2 https://link.example/app";
        if (cnt == Wire.Define.TWITTER_MAX_KIND)
        {
            // Only the last message of the cycle gets this link instead of the hashtag and app
            // link.
            link = "https://link.example/store";
        }

        // D2 pads the count, e.g. 1 gives key twitter:desc01.
        return Wire.Util.Localize("twitter:desc" + cnt.ToString("D2")) + "\n" + link;
    }

    /// <summary>
    /// Twitterへの遷移と、ゲームへの復帰を確認するロジック
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        // 復帰
        if (focusStatus)
        {
            if (this.animationFlage)
            {
                // フラグ戻す
                this.animationFlage = false;
                this.isClickedButton = false;

                /// ★広告が出てきた前提★
                /// ■広告演出処理
                AdvertisingTV.Instance.GetDiamond();
            }
        }
        // 遷移
        else
        {
            // 押してたら
            if (this.isClickedButton)
            {
                // Leaving focus after a click arms the check made on return.
                this.animationFlage = true;
                this.isClickedButton = false;
            }
        }
    }
}
