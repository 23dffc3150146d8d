/*
 * Plays a tap-driven talk in the same pattern as the other events. Start shows informer variant 1
 * and the balloon, sets the first line with 10000 passed into its format string, and sets T_Count
 * to 1. Taps then step through the cases: steps 1 and 3 fill their lines with other localized
 * names, and step 5 stops the music. Step 6 hides the talk, sets ShowOnlyMissionOnce, waits 2
 * seconds, marks event 4 completed and returns home.
 */
using UnityEngine;
using UnityEngine.UI;

public class Event04 : MonoBehaviour {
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
    bool flg7   = false;

    GameObject Balloon;

    void Start()
    {

        SoundManager.Instance.PlayBGM( SoundManager.Instance.BGM_HOME0 );

        explanation       = GameObject.Find("InfomerDescription");
        explanationtext   = explanation.GetComponent<Text>();
        Balloon           = GameObject.Find( "Balloon" );

        HomeCanvasManager.Instance.InfomerAppear( 1 );
        HomeCanvasManager.Instance.BalloonAppear();
        // The localized text acts as a format string, with 10000 as its first argument.
        explanationtext.text = string.Format( Wire.Util.Localize( "event04:talk00" ) , 10000 );
        flg = false;
        T_Count++;
    }

    void Update()
    {

        // Taps and handlers wait until both the balloon and the informer are shown.
        if( !HomeCanvasManager.Instance.IsDisplayBalloon || !HomeCanvasManager.Instance.IsDisplayInfomer ) return;

        if( InputManager.Released() )
        {
            if( T_Count == 0 )
            {
                flg = true;
            }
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
        if( flg )
        {
            flg = false;
        }
        if( flg1 )
        {
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            HomeCanvasManager.Instance.InfomerChangeSurface( 2 );
            // The localized treasure name becomes the first format argument of this line.
            explanationtext.text = string.Format( Wire.Util.Localize( "event04:talk01" ) ,  Wire.Util.Localize( "stage:treasure01" ));
            flg1 = false;
            T_Count++;
        }
        if( flg2 )
        {
            HomeCanvasManager.Instance.InfomerChangeSurface( 0 );
            explanationtext.text = Wire.Util.Localize( "event04:talk02" );
            flg2 = false;
            T_Count++;
        }
        if( flg3 )
        {
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            HomeCanvasManager.Instance.InfomerChangeSurface( 1 );

            // The localized stage name becomes the first format argument here.
            explanationtext.text = string.Format( Wire.Util.Localize( "event04:talk03" ) , Wire.Util.Localize( "home:informerStageName00" ) );
            flg3 = false;
            T_Count++;
        }
        if( flg4 )
        {
            explanationtext.text = Wire.Util.Localize( "event04:talk04" );
            flg4 = false;
            T_Count++;
        }
        if( flg5 )
        {
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            HomeCanvasManager.Instance.InfomerChangeSurface( 2 );
            explanationtext.text = Wire.Util.Localize( "event04:talk05" );
            flg5 = false;
            T_Count++;

            // The music stops on the step before the exit, while this line is still on screen.
            SoundManager.Instance.StopBGM();
        }
        if( flg6 )
        {
            HomeCanvasManager.Instance.InfomerGetout();
            HomeCanvasManager.Instance.BalloonGetout();
            HomeCanvasManager.ShowOnlyMissionOnce = true;
            // This step runs on every frame once set, repeating the exit calls and the flag
            // assignment while Timer counts to 2 seconds.
            Timer += Time.deltaTime;
            if( Timer >= 2f )
            {
                flg6 = false;
                int eventid = 4;
                EventController.Instance.SetEventCompletedByEventId( eventid );
                CanvasTalk.Instance.gotoHomeScne();
            }
        }
    }
}
