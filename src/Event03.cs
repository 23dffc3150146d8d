/*
 * Plays a treasure talk on the home screen that starts by itself. Timer2 counts from the first
 * frame, and at 2 seconds the informer and balloon appear with the first line and the Treasure
 * animator gets its first trigger. Taps then step T_Count from 1 to 4, each step firing the next
 * treasure trigger and line. The last step waits 2 seconds, marks event 3 completed and returns
 * home.
 */
using UnityEngine;
using UnityEngine.UI;

public class Event03 : MonoBehaviour {
    GameObject explanation;
    Text       explanationtext;
    float      Timer   = 0f;
    float      Timer2  = 0f;
    int        T_Count = 0;
    bool       flg_Timer2 = false;

    bool flg    = false;
    bool flg1   = false;
    bool flg2   = false;
    bool flg3   = false;
    bool flg4   = false;

    GameObject Balloon;
    GameObject Treasure;

    void Start()
    {
        SoundManager.Instance.PlayBGM( SoundManager.Instance.BGM_HOME3 );
        explanation       = GameObject.Find("InfomerDescription");
        explanationtext   = explanation.GetComponent<Text>();
        Balloon           = GameObject.Find( "Balloon" );
        Treasure          = GameObject.Find( "Treasure" );
        PlayerCatHome.Instance.relax();
    }

    void Update()
    {
        // Timer2 keeps counting every frame. It gates both the one-time appearance at 2 s and the
        // first usable tap at 4 s.
        Timer2 += Time.deltaTime;
        if( !flg_Timer2 && Timer2 >= 2f )
        {
            HomeCanvasManager.Instance.InfomerAppear();
            HomeCanvasManager.Instance.BalloonAppear();
            flg_Timer2 = true;
            Treasure.GetComponent<Animator>().SetTrigger("anime_00");
            explanationtext.text = Wire.Util.Localize( "event03:talk00" );
            flg = true;
        }
        // Taps and step handlers wait until both the balloon and the informer report shown.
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
        // T_Count stays 0, which no tap case matches, until Timer2 reaches 4. Taps in the first 2
        // seconds after the talk appears are therefore ignored; then T_Count becomes 1.
        if( flg && Timer2 >= 4f )
        {
            flg = false;
            T_Count++;
        }
        if( flg1 )
        {
            Treasure.GetComponent<Animator>().SetTrigger("anime_01");
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            HomeCanvasManager.Instance.BalloonAppear();
            explanationtext.text = Wire.Util.Localize( "event03:talk01" );
            flg1 = false;
            T_Count++;
        }
        if( flg2 )
        {
            Treasure.GetComponent<Animator>().SetTrigger("anime_02");
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            explanationtext.text = Wire.Util.Localize( "event03:talk02" );
            flg2 = false;
            T_Count++;
        }
        // Besides the last treasure trigger and line, this step stops the music and plays the
        // cat's surprise.
        if( flg3 )
        {
            HomeCanvasManager.Instance.InfomerChangeSurface( 2 );
            Treasure.GetComponent<Animator>().SetTrigger("anime_03");
            PlayerCatHome.Instance.suprize();
            SoundManager.Instance.StopBGM();
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            explanationtext.text = Wire.Util.Localize( "event03:talk03" );
            flg3 = false;
            T_Count++;
        }
        if( flg4 )
        {
            HomeCanvasManager.Instance.InfomerGetout();
            HomeCanvasManager.Instance.BalloonGetout();
            // Timer counts from the first frame of this step, and the exit calls repeat until it
            // reaches 2 seconds.
            Timer += Time.deltaTime;
            if( Timer >= 2f )
            {
                flg4 = false;
                int eventid = 3;
                EventController.Instance.SetEventCompletedByEventId( eventid );
                CanvasTalk.Instance.gotoHomeScne();
            }
        }
    }
}
