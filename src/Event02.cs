/*
 * Plays a four-step tap-driven talk in the same pattern as the other events. Start shows balloon
 * and informer variant 0 with the first line and sets T_Count to 1. Each tap advances one step.
 * The last step hides the talk, sets HomeCanvasManager.ShowOnlyMissionOnce, waits 2 seconds, marks
 * event 2 completed and returns home.
 */
using UnityEngine;
using UnityEngine.UI;

public class Event02 : MonoBehaviour {
	GameObject explanation;
	Text       explanationtext;
    float      Timer  = 0f;

    int        T_Count = 0;

    bool flg    = false;
    bool flg1   = false;
    bool flg2   = false;
    bool flg3   = false;
    bool flg4   = false;

	// Use this for initialization
	void Start () {

        SoundManager.Instance.PlayBGM( SoundManager.Instance.BGM_HOME0 );

        explanation       = GameObject.Find("InfomerDescription");
        explanationtext   = explanation.GetComponent<Text>();
        HomeCanvasManager.Instance.BalloonAppear( 0 );
        HomeCanvasManager.Instance.InfomerAppear( 0 );
        explanationtext.text = Wire.Util.Localize( "event02:talk00" );
        flg = false;
        T_Count++;
    }

	// Update is called once per frame
	void Update () {

        // Nothing is read or run while either the balloon or the informer is hidden.
        if( !HomeCanvasManager.Instance.IsDisplayBalloon || !HomeCanvasManager.Instance.IsDisplayInfomer ) return;

        if( InputManager.Released() )
        {
            if( T_Count == 1 )
            {
                flg1 = true;
            }
            if( T_Count == 2 )
            {
                flg2 = true;
            }
            if( T_Count == 3 )
            {
                flg3 = true;
            }
            if( T_Count == 4 )
            {
                flg4 = true;
            }
        }
        if( flg )
        {
            flg = false;
        }
        if( flg1 )
        {
            // Calls InfomerAppear again, with 1 instead of the 0 used in Start, rather than
            // InfomerChangeSurface.
            HomeCanvasManager.Instance.InfomerAppear(1);
            explanationtext.text = Wire.Util.Localize( "event02:talk01" );
            flg1 = false;
            T_Count++;
        }
        if( flg2 )
        {
            explanationtext.text = Wire.Util.Localize( "event02:talk02" );
            flg2 = false;
            T_Count++;
        }
        if( flg3 )
        {
            HomeCanvasManager.Instance.InfomerChangeSurface( 2 );
            explanationtext.text = Wire.Util.Localize( "event02:talk03" );
            flg3 = false;
            T_Count++;
        }
        if( flg4 )
        {
            SoundManager.Instance.StopBGM();
            HomeCanvasManager.Instance.InfomerGetout();
            HomeCanvasManager.Instance.BalloonGetout();
            //選択肢を実際に触れる機会はなし
            HomeCanvasManager.ShowOnlyMissionOnce = true;
            // The exit calls and the flag assignment repeat on every frame of this step while
            // Timer counts the 2-second wait before event 2 is recorded and the home scene is
            // loaded.
            Timer += Time.deltaTime;
            if( Timer >= 2f )
            {
                flg4 = false;
                int eventid = 2;
                EventController.Instance.SetEventCompletedByEventId( eventid );
                CanvasTalk.Instance.gotoHomeScne();
            }
        }
	}
}
