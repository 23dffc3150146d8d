/*
 * Plays a short tap-driven talk on the home screen. Start shows the balloon and informer, sets the
 * first line and sets T_Count to 1. In Update, once both are shown, each tap sets the flag for the
 * current T_Count, and its handler updates the text, informer face, balloon and cat, then
 * increments T_Count. The last step waits 2 seconds, marks event 1 completed and returns home.
 */
using UnityEngine;
using UnityEngine.UI;

public class Event01 : MonoBehaviour {
    GameObject explanation;
    Text       explanationtext;
    float      Timer  = 0f;

    int        T_Count = 0;

    bool flg    = false;
    bool flg1   = false;
    bool flg2   = false;
    bool flg3   = false;
    bool flg4   = false;
    bool flg5   = false;
    bool flg6   = false;

    GameObject Balloon;

    void Start()
    {
        SoundManager.Instance.PlayBGM( SoundManager.Instance.BGM_HOME0 );
        explanation       = GameObject.Find("InfomerDescription");
        explanationtext   = explanation.GetComponent<Text>();
        Balloon           = GameObject.Find( "Balloon" );

        // The arguments pick the balloon and informer variants; Event02 and Event04 pass other
        // values.
        HomeCanvasManager.Instance.BalloonAppear( 1 );
        HomeCanvasManager.Instance.InfomerAppear( 3 );
        explanationtext.text = Wire.Util.Localize( "event01:talk00" );
        flg = false;
        T_Count++;
    }

    void Update()
    {
        // While either the balloon or the informer is not shown, taps and every step handler are
        // skipped for the frame.
        if( !HomeCanvasManager.Instance.IsDisplayBalloon || !HomeCanvasManager.Instance.IsDisplayInfomer ) return;

        // T_Count runs from 1 to 6. One tap sets one flag, and its handler increments T_Count so
        // that the next tap reaches the next case.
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
            if( T_Count == 5 )
            {
                flg5 = true;
            }
            if( T_Count == 6 )
            {
                flg6 = true;
            }
        }
        if( flg1 )
        {
            PlayerCatHome.Instance.suprize();
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-4f,"y",-4f , "time" , 1f)  );
            explanationtext.text = Wire.Util.Localize( "event01:talk01" );
            flg1 = false;
            T_Count++;
        }
        if( flg2 )
        {
            HomeCanvasManager.Instance.BalloonChange(0);
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            explanationtext.text = Wire.Util.Localize( "event01:talk02" );
            flg2 = false;
            T_Count++;
        }
        if( flg3 )
        {
            HomeCanvasManager.Instance.InfomerChangeSurface( 1 );
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            explanationtext.text = Wire.Util.Localize( "event01:talk03" );
            flg3 = false;
            T_Count++;
        }
        if( flg4 )
        {
            PlayerCatHome.Instance.walkAround();
            explanationtext.text = Wire.Util.Localize( "event01:talk04" );
            flg4 = false;
            T_Count++;
        }
        if( flg5 )
        {
            HomeCanvasManager.Instance.InfomerChangeSurface( 2 );
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            explanationtext.text = Wire.Util.Localize( "event01:talk05" );
            flg5 = false;
            T_Count++;
        }
        if( flg6 )
        {
            SoundManager.Instance.StopBGM();
            HomeCanvasManager.Instance.InfomerGetout();
            HomeCanvasManager.Instance.BalloonGetout();

            // This step runs on every frame once set: the stop and exit calls repeat, and Timer
            // grows until it reaches 2 seconds. No later T_Count case exists, so further taps only
            // set flg6 again.
            Timer += Time.deltaTime;
            if( Timer >= 2f )
            {
                flg6 = false;
                int eventid = 1;
                EventController.Instance.SetEventCompletedByEventId( eventid );
                CanvasTalk.Instance.gotoHomeScne();
            }
        }
    }
}
