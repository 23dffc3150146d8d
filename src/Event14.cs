/*
 * Runs a conversation the player taps through. Start shows the first localized line and sets
 * T_Count to 1. Each Update turns one input release into one flag, and that flag's block changes
 * the informer surface, the balloon or the player cat and shows the next line. T_Count is the only
 * progress state: every step block clears its own flag and increments it, so one tap advances
 * exactly one step. The last step hides the informer and balloon, waits two seconds, reveals
 * informer mission 5, records event 14 as done and leaves the scene.
 */
using UnityEngine;

public class Event14 : MonoBehaviour {

    private bool flg = false;
    private bool flg1 = false;
    private bool flg2 = false;
    private bool flg3 = false;
    private bool flg4 = false;
    private bool flg5 = false;
    private bool flg6 = false;
    private bool flg7 = false;
    private bool flg8 = false;
    /// <summary>
    /// Seconds accumulated only during the exit step, compared against 2.0 to decide when to change
    /// scene.
    /// </summary>
    private float Timer = 0;
    /// <summary>
    /// Step counter: 1 after Start, 2 to 8 as taps are handled, and 9 once the scene change has
    /// been requested, where no tap test matches any more.
    /// </summary>
    private int T_Count = 0;

	GameObject explanation = null;
	UnityEngine.UI.Text explanationtext = null;
	private GameObject Balloon;

    void Start()
    {
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_HOME2);
        // Both objects are looked up by name, so the scene must already contain
        // InfomerDescription, with a Text component, and Balloon when Start runs.
        explanation = GameObject.Find("InfomerDescription");
		explanationtext = explanation.GetComponent<UnityEngine.UI.Text> ();
		Balloon = GameObject.Find("Balloon");
		HomeCanvasManager.Instance.InfomerAppear();
		HomeCanvasManager.Instance.BalloonAppear();

		explanationtext.text = Wire.Util.Localize("event14:talk00");
		flg = false;
		// Start leaves T_Count at 1, so the first tap selects step 1.
		T_Count ++;
    }
    void Update()
    {
		if(!HomeCanvasManager.Instance.IsDisplayBalloon || !HomeCanvasManager.Instance.IsDisplayInfomer)
		{
			return;
		}

		// Only one test can match because T_Count holds a single value. With T_Count at 3, a tap
		// sets flg3, and flg3's block below raises T_Count to 4 in this same frame. Since the
		// tests have already run, flg4 waits for the next tap.
		if(InputManager.Released()){
			if(T_Count == 1){
				flg1 = true;
		
			}
			if(T_Count == 2){
				flg2 = true;
			}
			if(T_Count == 3){
				flg3 = true;
			}
			if(T_Count == 4){
				flg4 = true;
			}
            if (T_Count == 5)
            {
                flg5 = true;
            }
            if (T_Count == 6)
            {
                flg6 = true;
            }
            if (T_Count == 7)
            {
                flg7 = true;
            }
            if (T_Count == 8)
            {
                flg8 = true;
            }
		}
        //イベント１４
        if (flg1)
        {
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event14:talk01");
			flg1 = false;
			T_Count ++;
		}
        if (flg2)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(2);
            explanationtext.text = Wire.Util.Localize("event14:talk02");
            flg2 = false;
            T_Count++;
        }
        if (flg3)
        {
            PlayerCatHome.Instance.walkAround();
            HomeCanvasManager.Instance.InfomerChangeSurface(1);
            HomeCanvasManager.Instance.BalloonChange(1);
            explanationtext.text = Wire.Util.Localize("event14:talk03");
            flg3 = false;
            T_Count++;
        }
        if (flg4)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(0);
            HomeCanvasManager.Instance.BalloonAppear(0);
            explanationtext.text = Wire.Util.Localize("event14:talk04");
            flg4 = false;
            T_Count++;
        }
        if (flg5)
        {
            PlayerCatHome.Instance.wait();
            HomeCanvasManager.Instance.InfomerChangeSurface(1);
            // The localized treasure10 stage name is passed as the first format argument of
            // talk05.
            explanationtext.text = string.Format(Wire.Util.Localize("event14:talk05"), Wire.Util.Localize("stage:treasure10"));
            flg5 = false;
            T_Count++;
        }
        if (flg6)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(0);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            // The integer 60000 is the format argument substituted into talk06.
            explanationtext.text = string.Format(Wire.Util.Localize("event14:talk06"), 60000);
            flg6 = false;
            T_Count++;
        }
        if (flg7)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(1);
			explanationtext.text = Wire.Util.Localize("event14:talk07");
            flg7 = false;
            T_Count++;
            // Music stops at step 7, so the exit step runs without BGM.
            SoundManager.Instance.StopBGM();
        }
        if (flg8)
        {
            // The Getout calls repeat on every frame the flag stays set and the guard above lets
            // through. Timer grows only in those frames, so at 60 frames per second it reaches 2.0
            // after about 120 of them.
            HomeCanvasManager.Instance.InfomerGetout();
            HomeCanvasManager.Instance.BalloonGetout();
            Timer += Time.deltaTime;
            if (Timer >= 2.0f)
            {
                //■必要報酬額の公開
                CommonData.Instance.RevealInformerMission(5);
                EventController.Instance.SetEventCompletedByEventId(14);

                // 遷移先が指定されていない時はターミナルに戻る
                string sceneName = EventController.Instance.GetEventSceneName();
                // Any scene name other than Home is loaded directly; Home is reached through
                // CanvasTalk instead.
                if (sceneName != "Home")
                {
                    ApplicationManager.Instance.Load(sceneName);
                }
                else {
                    CanvasTalk.Instance.gotoHomeScne();
                }
                
                // Clearing flg8 and moving T_Count to 9 stops this block and every tap test from
                // firing again.
                flg8 = false;
                T_Count++;
            }
        }
    }
}
