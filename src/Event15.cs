/*
 * Plays a tap-through conversation with an added effect. The object electric_position is hidden at
 * start, then shown with a plasma sound effect at step 4 while PlayerPosition is hidden, and the
 * two are swapped back at step 6. T_Count carries all progress: each tap sets the one flag
 * matching it, and that flag's block shows the next localized line and increments T_Count. The
 * eighth step stops the music, hides the informer and balloon, waits two seconds and records event
 * 15 as done. It then always returns through CanvasTalk, without asking EventController for a
 * scene name.
 */
using UnityEngine;

public class Event15 : MonoBehaviour {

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
	/// Seconds counted during the exit step only; the scene changes once it reaches 2.0.
	/// </summary>
	private float Timer = 0;
	private int T_Count = 0;

	GameObject explanation = null;
	UnityEngine.UI.Text explanationtext = null;
	private GameObject Balloon;
	/// <summary>
	/// electric_position and Player are switched in opposite directions at steps 4 and 6.
	/// </summary>
	private GameObject electric_position;
	private GameObject Player;

	void Start()
	{
        SoundManager.Instance.PlayBGM(SoundManager.Instance.BGM_HOME2);
        explanation = GameObject.Find("InfomerDescription");
		explanationtext = explanation.GetComponent<UnityEngine.UI.Text> ();
		Balloon = GameObject.Find("Balloon");
		electric_position = GameObject.Find("electric_position");
		Player = GameObject.Find("PlayerPosition");
		// The reference is taken on the line above before deactivating, because GameObject.Find
		// does not return inactive objects. The effect then stays hidden until step 4 turns it
		// back on through the stored field.
		electric_position.SetActiveRecursively (false);
		HomeCanvasManager.Instance.InfomerAppear();
		HomeCanvasManager.Instance.BalloonAppear();

		explanationtext.text = Wire.Util.Localize("event15:talk00");
		flg = false;
		T_Count ++;
	}
	void Update()
	{
		if(!HomeCanvasManager.Instance.IsDisplayBalloon || !HomeCanvasManager.Instance.IsDisplayInfomer)
		{
			return;
		}
		// With T_Count at 4, a tap sets flg4, and its block later in this frame shows the effect
		// and raises T_Count to 5. Step 5 therefore needs a fresh tap.
		if(InputManager.Released())
        {
			if(T_Count == 1)
            {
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
        //イベント１５
        if (flg1)
        {
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event15:talk01");
			flg1 = false;
			T_Count ++;
		}
        if (flg2)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(4);
            explanationtext.text = Wire.Util.Localize("event15:talk02");
            flg2 = false;
            T_Count++;
        }
        if (flg3)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(5);
            HomeCanvasManager.Instance.BalloonChange(1);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event15:talk03");
            flg3 = false;
            T_Count++;
        }
        if (flg4)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(3);
            HomeCanvasManager.Instance.BalloonChange(0);
            // The plasma sound started here keeps playing until StopSE at step 6.
            SoundManager.Instance.PlaySE(SoundManager.Instance.SE_PLASMA);
            electric_position.SetActiveRecursively (true);
			// Player is kept as a field so step 6 can reactivate it; a new Find would not see it
			// while it is inactive.
			Player.SetActiveRecursively(false);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
            explanationtext.text = Wire.Util.Localize("event15:talk04");
            flg4 = false;
            T_Count++;
        }
        if (flg5)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(2);
            // The localized treasure10 stage name fills the first placeholder of talk05.
            explanationtext.text = string.Format(Wire.Util.Localize("event15:talk05"), Wire.Util.Localize("stage:treasure10"));
            flg5 = false;
            T_Count++;
        }
        if (flg6)
        {
            // This undoes step 4 in reverse: the sound stops, the effect is hidden and the player
            // object is shown again.
            SoundManager.Instance.StopSE();
            electric_position.SetActiveRecursively (false);
			Player.SetActiveRecursively(true);
            HomeCanvasManager.Instance.InfomerChangeSurface(0);
            iTween.ShakePosition(Balloon, iTween.Hash("x", -1f, "y", -1f, "time", 0.5f));
			explanationtext.text = string.Format(Wire.Util.Localize("event15:talk06"), 60000);
            flg6 = false;
            T_Count++;
        }
        if (flg7)
        {
            HomeCanvasManager.Instance.InfomerChangeSurface(1);
            explanationtext.text = Wire.Util.Localize("event15:talk07");
            flg7 = false;
            T_Count++;
        }
        if (flg8)
        {
            // StopBGM and both Getout calls run again on every frame that passes the guard while
            // flg8 is set. Timer adds up only those frames' time toward 2.0.
            SoundManager.Instance.StopBGM();
            HomeCanvasManager.Instance.InfomerGetout();
            HomeCanvasManager.Instance.BalloonGetout();
            Timer += Time.deltaTime;
            if (Timer >= 2.0f)
            {
                EventController.Instance.SetEventCompletedByEventId(15);
                //■ターミナルへ
                CanvasTalk.Instance.gotoHomeScne();
                // T_Count becomes 9, which no tap test matches, so the conversation cannot
                // restart.
                flg8 = false;
                T_Count++;
            }
        }
    }
}
