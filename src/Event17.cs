/*
 * Runs a five-step tap-through conversation in which the informer mostly keeps surface 4. Start
 * shows talk00 with that surface and sets T_Count to 1. Each tap sets the flag matching T_Count,
 * and that flag's block updates the surface or shakes the balloon, shows the next line and
 * increments T_Count. Step 4 stops the music. Step 5 hides the informer and balloon, waits two
 * seconds, marks event id 16 complete, then loads the scene EventController names or returns home.
 */
using UnityEngine;

public class Event17 : MonoBehaviour {

    private bool flg = false;
    private bool flg1 = false;
    private bool flg2 = false;
    private bool flg3 = false;
    private bool flg4 = false;
    private bool flg5 = false;
    private float Timer = 0;
    private int T_Count = 0;

	GameObject explanation = null;
	UnityEngine.UI.Text explanationtext = null;
	private GameObject Balloon;
	
	void Start()
	{
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_HOME2);
        explanation = GameObject.Find("InfomerDescription");
		explanationtext = explanation.GetComponent<UnityEngine.UI.Text> ();
		Balloon = GameObject.Find("Balloon");
		HomeCanvasManager.Instance.InfomerAppear();
        // Surface 4 is set right after the informer appears, and steps 1 to 3 set the same surface
        // again.
        HomeCanvasManager.Instance.InfomerChangeSurface(4);
        HomeCanvasManager.Instance.BalloonAppear();

		explanationtext.text = Wire.Util.Localize("event17:talk00");
		flg = false;
		T_Count ++;

	}
	void Update()
	{
		if(!HomeCanvasManager.Instance.IsDisplayBalloon || !HomeCanvasManager.Instance.IsDisplayInfomer)
		{
			return;
		}

		// A tap with T_Count at 2 sets flg2; its block raises T_Count to 3 in the same frame, so
		// each tap moves forward exactly one line.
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
			if(T_Count == 5){
				flg5 = true;
			}
		}
        //イベント１７
        if (flg1)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(4);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event17:talk01");
            flg1 = false;
            T_Count++;
        }
        if (flg2)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(4);
            explanationtext.text = Wire.Util.Localize("event17:talk02");
            flg2 = false;
            T_Count++;
        }
        if (flg3)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(4);
            explanationtext.text = Wire.Util.Localize("event17:talk03");
            flg3 = false;
            T_Count++;
        }
        if (flg4)
        {
			// Step 4 is the only step that switches to surface 5 before the exit.
			HomeCanvasManager.Instance.InfomerChangeSurface(5);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event17:talk04");
            flg4 = false;
            T_Count++;
			// BGM stops after the step-4 line is shown, leaving the closing step silent.
			SoundManager.Instance.StopBGM();
        }
        if (flg5)
        {
            HomeCanvasManager.Instance.InfomerGetout();
            HomeCanvasManager.Instance.BalloonGetout();
            // Timer advances only in frames that get past the guard at the top of Update; the exit
            // fires once the sum reaches 2.0.
            Timer += Time.deltaTime;
            if (Timer >= 2.0f)
            {
                // Completion is recorded under event id 16.
                EventController.Instance.SetEventCompletedByEventId(16);
                string sceneName = EventController.Instance.GetEventSceneName();
                // Any named scene other than Home is loaded directly; Home goes through
                // CanvasTalk.
                if (sceneName != "Home")
                {
                    ApplicationManager.Instance.Load(sceneName);
                }
                else
                {
                    CanvasTalk.Instance.gotoHomeScne();
                }
                // T_Count ends at 6, past every tap test, so no further step can start.
                flg5 = false;
                T_Count++;
            }
        }

    }
}
