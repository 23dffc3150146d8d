using UnityEngine;
using System.Collections;

/// <summary>
/// アプリの終了ダイヤログ
/// </summary>
public class QuitGameDiaLog : MonoBehaviour {

    private static class CSVKey {
        public const string Title       = "dialog:desc00";
        public const string BodyMessage = "dialog:desc01";
        public const string OkMessage   = "dialog:desc02";
        public const string NoMessage   = "dialog:desc03";
        public const string CloseMessage= "dialog:desc04";
    }

    private const float dissmissTime = 3f;

    /// <summary>
    /// Blocks a second dialog from opening while one is already shown.
    /// </summary>
    private bool isShownQuitDialog   = false;

    private void Awake() {
        // Survives scene loads so the guard flag and the dismiss coroutine keep running across
        // scenes.
        DontDestroyOnLoad( gameObject );
    }

    /// <summary>
    /// 終了ダイヤログの表示
    /// </summary>
    /// <returns><c>true</c>, if quit dialog was shown, <c>false</c> otherwise.</returns>
    public bool ShowQuitDialog(){

        // Returns false when a dialog is already up, so callers can tell that nothing new opened.
        if( isShownQuitDialog ){ return false; }

        isShownQuitDialog   = true;

        // Labels are set before the dialog is shown so its buttons carry the localized text.
        SetMessage();

        int dialogId = DialogManager.Instance.ShowSelectDialog( Wire.Util.Localize( CSVKey.Title ), Wire.Util.Localize( CSVKey.BodyMessage ),
            ( bool result ) => {
            if( result ){
                // Quit is only called on a positive answer; any other answer stops the dismiss
                // timer, which would otherwise clear the guard of a later dialog, and clears the guard.
                Application.Quit();
            }
            else {
                //ダイヤログを消す
                StopAllCoroutines();
                isShownQuitDialog   = false;
            }
        });

        // The dialog closes on its own after dissmissTime seconds of real time even with no
        // answer.
        StartCoroutine( dissmiss( dialogId , dissmissTime ));

        return true;
    }

    /// <summary>
    /// メッセージの設定
    /// </summary>
    void SetMessage(){
        DialogManager.Instance.SetLabel( Wire.Util.Localize( CSVKey.OkMessage ), Wire.Util.Localize( CSVKey.NoMessage ), Wire.Util.Localize( CSVKey.CloseMessage ) );
    }

    // ダイアログを消去する時間制御
    private IEnumerator dissmiss( int id , float time ){
        yield return StartCoroutine( TimeUtils.WaitForSecondsIgnoreTimeScale( time ) );

        // Dismissing clears the guard as well, so a later request can show a fresh dialog.
        DialogManager.Instance.DissmissDialog( id );

        //ダイヤログを消す
        isShownQuitDialog   = false;
    }
}
