/*
 * Runs a scripted talk on the home screen. After about 4.2 seconds a phone effect spawns and a
 * button slides in, and pressing it (ButtonDown) opens the informer and balloon and starts the
 * dialogue. Update then turns each tap into a one-shot flag chosen by T_Count, and the matching
 * handler below changes text, faces and animations and advances T_Count. Some steps run over
 * several frames on their own timers. At the end a black panel animation is triggered, event 0 is
 * marked completed and the home scene is loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class Event00 : MonoBehaviour {
    GameObject wc2_se_cellphone;
    GameObject InfoMissionButton;
    GameObject explanation;
    Text       explanationtext;
    float      Timer  = 0f;
    float      Timer2 = 0f;
    float      Timer3 = 0f;
    GameObject arrow_eff_m4;
    GameObject Balloon;
    GameObject Blackpanel;
    GameObject Player;
    int        T_Count = 0;
    bool       flg_info = false;
    float      alpha_point;

    bool flg = false;
    bool flg1 = false;
    bool flg2 = false;
    bool flg2_2 = false;
    bool flg3 = false;
    bool flg4 = false;
    bool flg5 = false;
    bool flg6 = false;
    bool flg7 = false;
    bool flg8 = false;

    void Awake() {
        // Holds the loaded prefab until Update spawns a copy, at which point the field is
        // reassigned to that copy.
        wc2_se_cellphone = CacheLoader.Load<GameObject>("wc2_se_cellphone");
    }

    void Start() {
        SoundManager.Instance.PlayBGM( SoundManager.Instance.BGM_HOME0 );
        InfoMissionButton = GameObject.Find( "InfoMissionButton");
        explanation       = GameObject.Find("InfomerDescription");
        arrow_eff_m4      = GameObject.Find( "arrow_eff_m4" );
        Balloon           = GameObject.Find( "Balloon" );
        Blackpanel        = GameObject.Find( "Blackpanel" );
        Player            = GameObject.Find( "PlayerPosition" );
        // The arrow stays hidden until the flg3 step shows it.
        arrow_eff_m4.SetActiveRecursively( false );

        explanationtext   = explanation.GetComponent<Text>();
        PlayerCatHome.Instance.suprize();
    }

    public void ButtonDown()
    {
        SoundManager.Instance.PlaySE( SoundManager.Instance.SE_BUTTON );
        // Slides the button off to local x 600 in 0.25 s, the reverse of the slide-in to x 320 in
        // Update.
        iTween.MoveTo( InfoMissionButton, iTween.Hash("x", 600, "time", 0.25f, "easetype", iTween.EaseType.easeInBack, "islocal", true));
        HomeCanvasManager.Instance.InfomerAppear();
        HomeCanvasManager.Instance.BalloonAppear();
        explanationtext.text = Wire.Util.Localize( "event00:talk00" );
        // Setting T_Count to 1 arms the first tap, which shows talk00 again and moves on to 2.
        // Once Update has passed 4.2 seconds, the phone object hidden below is the spawned copy.
        T_Count = 1;
        wc2_se_cellphone.SetActiveRecursively( false );
    }

    void Update()
    {
        //四秒後にメニュー出現
        Timer += Time.deltaTime;
        // Taps are read only while Timer is at least 4.2. Below that, this whole block, including
        // its early return, is skipped, and the step handlers further down still run.
        if( Timer >= 4.2f )
        {
            // flg_info makes the spawn and slide-in happen once, though this block runs on every
            // later frame.
            if( !flg_info )
            {
                wc2_se_cellphone = (GameObject)Instantiate( wc2_se_cellphone, this.transform.position, Quaternion.identity );
                iTween.MoveTo( InfoMissionButton, iTween.Hash("x", 320, "time", 1, "easetype", iTween.EaseType.easeInBack, "islocal", true));
                flg_info = true;
            }
            // Until both the balloon and the informer report shown, taps are ignored and the rest
            // of Update is skipped for this frame.
            if( !HomeCanvasManager.Instance.IsDisplayBalloon || !HomeCanvasManager.Instance.IsDisplayInfomer ) return;

            // Each tap sets only the flag for the current T_Count. The handlers below run in the
            // same frame, after the mapping is done, so one tap moves the talk on by exactly one
            // step.
            if( InputManager.Released() )
            {
                if( T_Count == 1 )
                {
                    flg = true;
                }
                if( T_Count == 2 )
                {
                    flg1 = true;
                }
                if( T_Count == 3 )
                {
                    flg2 = true;
                }
                if( T_Count == 4 )
                {
                    flg3 = true;
                }
                if( T_Count == 5 )
                {
                    flg4 = true;
                }
                if( T_Count == 6 )
                {
                    flg5 = true;
                }
                if( T_Count == 7 )
                {
                    flg6 = true;
                }
                if( T_Count == 8 )
                {
                    flg7 = true;
                }
                if( T_Count == 9 )
                {
                    flg8 = true;
                }
            }
        }

        if( flg )
        {
            explanationtext.text = Wire.Util.Localize( "event00:talk00" );
            flg = false;
            T_Count++;
        }
        if( flg1 )
        {
            HomeCanvasManager.Instance.InfomerChangeSurface( 1 );
            explanationtext.text = Wire.Util.Localize( "event00:talk01" );
            flg1 = false;
            T_Count++;
        }
        if( flg2 )
        {
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-4f,"y",-4f , "time" , 2f)  );
            HomeCanvasManager.Instance.InfomerChangeSurface( 2 );
            HomeCanvasManager.Instance.BalloonChange(1);
            // Timer is pulled back to 3, below the 4.2 threshold, so taps wait about 1.2 seconds.
            Timer = 3f;
            flg2 = false;
            flg2_2 = true;
            // T_Count 100 matches no tap case, so taps do nothing while the flg2_2 typing effect
            // runs; that effect sets it back to 4.
            T_Count = 100;
        }
        if( flg2_2 )
        {
            // Reveals talk02 in stages by elapsed time: 2, 4, 7 and then 8 characters in
            // successive 0.3 s windows. The full text shows from 1.2 s, taps are re-armed from 1.5
            // s, and the effect stops in the 2.5 to 3.5 s window.
            Timer2 += Time.deltaTime;
            string txt = Wire.Util.Localize( "event00:talk02" );
            if( Timer2 < 0.3f)
            {
                iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.02f)  );
                explanationtext.text = txt.Substring(0,2);
            }
            else if( Timer2 < 0.6f)
            {
                iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.02f)  );
                explanationtext.text = txt.Substring(0,4);
            }
            else if( Timer2 < 0.9f)
            {
                iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.02f)  );
                explanationtext.text = txt.Substring(0,7);
            }
            else if( Timer2 < 1.2f)
            {
                explanationtext.text = txt.Substring(0,8);
            }
            else if( Timer2 < 1.5f)
            {
                iTween.ShakePosition( this.Balloon , iTween.Hash("x",-4f ,"y",-4f, "time" , 1f)  );
                explanationtext.text = txt;
            }
            else if( Timer2 < 2.5f)
            {
                T_Count = 4;
            }
            else if( Timer2 < 3.5f)
            {
                flg2_2 = false;
            }
        }
        if( flg3 )
        {
            // This step lasts at least 2 seconds: it repeats the shake and text every frame until
            // Timer3 reaches 2, so a tap in the meantime only sets flg3 again.
            Timer3 += Time.deltaTime;
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-4f,"y",-4f , "time" , 2f)  );
            explanationtext.text = Wire.Util.Localize( "event00:talk03" );
            arrow_eff_m4.SetActiveRecursively( true );
            if( Timer3 >= 2f )
            {
                flg3 = false;
                T_Count++;
            }
        }
        if( flg4 )
        {
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            HomeCanvasManager.Instance.InfomerChangeSurface( 0 );
            HomeCanvasManager.Instance.BalloonChange(0);
            PlayerCatHome.Instance.walkAround();
            explanationtext.text = Wire.Util.Localize( "event00:talk04" );
            flg4 = false;
            T_Count++;
        }
        if( flg5 )
        {
            explanationtext.text = Wire.Util.Localize( "event00:talk05" );
            flg5 = false;
            T_Count++;
        }
        if( flg6 )
        {
            HomeCanvasManager.Instance.InfomerChangeSurface( 2 );
            explanationtext.text = Wire.Util.Localize( "event00:talk06" );
            flg6 = false;
            T_Count++;
        }
        if( flg7 )
        {
            HomeCanvasManager.Instance.InfomerChangeSurface( 1 );
            iTween.ShakePosition( this.Balloon , iTween.Hash("x",-1f,"y",-1f , "time" , 0.5f)  );
            HomeCanvasManager.Instance.InfomerChangeSurface( 1 );
            explanationtext.text = Wire.Util.Localize( "event00:talk07" );
            flg7 = false;
            T_Count++;
        }
        if( flg8 )
        {
            PlayerCatHome.Instance.wait();
            HomeCanvasManager.Instance.InfomerGetout();
            HomeCanvasManager.Instance.BalloonGetout();
            flg8 = false;
            // Resetting Timer to 0 keeps it below 4.2 during the 2-second wait. That way the tap
            // block and its early return are skipped and the T_Count 10 block below is reached.
            Timer = 0;
            T_Count++;
            SoundManager.Instance.StopBGM();
        }
        if( T_Count == 10 )
        {
            // The trigger is set again on each frame while T_Count is 10. After 2 seconds the
            // scene changes and T_Count 11 ends this block.
            Blackpanel.GetComponent<Animator>().SetTrigger("anime_00");
            if( Timer >= 2f )
            {
                CanvasTalk.Instance.gotoHomeScne();
                int eventid = 0;
                EventController.Instance.SetEventCompletedByEventId( eventid );
                T_Count = 11;
            }
        }
    }
}
