/*
 * Plays a tap-driven talk with an electric effect. Start hides electric_position, plays the cat
 * surprise, shows the informer and balloon with the first line and sets T_Count to 1. Taps step
 * through cases 1 to 6. Step 1 swaps the player for the effect and plays a plasma sound, step 4
 * swaps them back and stops the sound, and step 5 only stops the music. Step 6 hides the talk,
 * waits 2 seconds, marks event 5 completed and moves to the scene EventController names.
 */
using UnityEngine;
using UnityEngine.UI;

public class Event05 : MonoBehaviour {
    GameObject explanation;
    Text       explanationtext;
    float      Timer  = 0f;

    int        T_Count = 0;

    bool flg1   = false;
    bool flg2   = false;
    bool flg3   = false;
    bool flg4   = false;
    bool flg5   = false;
    bool flg6   = false;

    GameObject Balloon;
    GameObject electric_position;
      GameObject Player;

    void Start()
    {

        SoundManager.Instance.PlayBGM( SoundManager.Instance.BGM_HOME0 );

        explanation       = GameObject.Find("InfomerDescription");
        explanationtext   = explanation.GetComponent<Text>();
        Balloon           = GameObject.Find( "Balloon" );
        electric_position = GameObject.Find( "electric_position" );
        Player            = GameObject.Find( "PlayerPosition" );

        // The effect stays hidden until the first tap step turns it on.
        electric_position.SetActiveRecursively( false );

        PlayerCatHome.Instance.suprize();

        HomeCanvasManager.Instance.InfomerAppear();
        HomeCanvasManager.Instance.BalloonAppear();
        explanationtext.text = string.Format( Wire.Util.Localize( "event05:talk00" ) , Wire.Util.Localize( "stage:treasure01" ) );
        T_Count++;
    }

    void Update()
    {

        // Taps and handlers wait until both the balloon and the informer are shown.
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
            HomeCanvasManager.Instance.InfomerChangeSurface( 3 );
            SoundManager.Instance.PlaySE( SoundManager.Instance.SE_PLASMA );
            electric_position.SetActiveRecursively( true );
            Player.SetActiveRecursively( false );
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            explanationtext.text = Wire.Util.Localize( "event05:talk01" );
            flg1 = false;
            T_Count++;
        }
        if( flg2 )
        {
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            explanationtext.text = Wire.Util.Localize( "event05:talk02" );
            flg2 = false;
            T_Count++;
        }
        if( flg3 )
        {
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            explanationtext.text = Wire.Util.Localize( "event05:talk03" );
            flg3 = false;
            T_Count++;
        }
        if( flg4 )
        {
            HomeCanvasManager.Instance.InfomerChangeSurface( 2 );
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            explanationtext.text = Wire.Util.Localize( "event05:talk04" );
            electric_position.SetActiveRecursively( false );
            Player.SetActiveRecursively( true );
            SoundManager.Instance.StopSE();
            flg4 = false;
            T_Count++;
        }
        if( flg5 )
        {
            // This step changes no text, so a tap here only silences the music and the next tap
            // ends the talk.
            SoundManager.Instance.StopBGM();
            flg5 = false;
            T_Count++;
        }
        if( flg6 )
        {
            HomeCanvasManager.Instance.InfomerGetout();
            HomeCanvasManager.Instance.BalloonGetout();

            // Timer counts from the first frame of this step, and the exit calls repeat until it
            // reaches 2 seconds.
            Timer += Time.deltaTime;
            if( Timer >= 2f )
            {
                flg6 = false;
                // Event 5 is recorded as completed before the next scene name is requested. Any
                // name other than Home is loaded directly through ApplicationManager.
                int eventid = 5;
                EventController.Instance.SetEventCompletedByEventId( eventid );
                string nextScene = EventController.Instance.GetEventSceneName();
                if( nextScene != "Home" )
                {
                    ApplicationManager.Instance.Load(nextScene);
                }else{
                    //通常のHOME画面に戻る
                    CanvasTalk.Instance.gotoHomeScne();
                }
            }
        }
    }
}
