/*
 * Plays a fixed nine-step informer dialogue on the home screen, then marks the event done and
 * moves to the next scene. Start shows the informer and balloon and sets the first line. Update
 * advances only while both are displayed: a release sets the flag matching T_Count, and that
 * flag's block shows the next line and increments T_Count. The last step waits about two seconds,
 * reveals informer mission 6, completes event 21, and loads whatever scene EventController picks
 * next.
 */
using UnityEngine;


using UnityEngine.UI;

public class Event23 : MonoBehaviour
{
	private float Timer;
	private int T_Count;
	bool flg1 = false;
	bool flg2 = false;
	bool flg3 = false;
	bool flg4 = false;
	bool flg5 = false;
	bool flg6 = false;
	bool flg7 = false;
	bool flg8 = false;
	bool flg9 = false;
	private GameObject explanation;
	private Text explanationtext;
	private GameObject Balloon;

	void Start ()
	{
		SoundManager.Instance.PlayBGM (SoundManager.Instance.BGM_HOME0);
		explanation = GameObject.Find("InfomerDescription");
		explanationtext = explanation.GetComponent<Text>();
		Balloon = GameObject.Find("Balloon");
		
		HomeCanvasManager.Instance.InfomerAppear ();
		HomeCanvasManager.Instance.BalloonAppear ();
		HomeCanvasManager.Instance.InfomerChangeSurface(4);
		PlayerCatHome.Instance.suprize();
		explanationtext.text = Wire.Util.Localize("event23:talk00");
		// T_Count becomes 1, so the first release sets flg1.
		T_Count ++;
	}
	void Update ()
	{
		if   (HomeCanvasManager.Instance.IsDisplayBalloon && HomeCanvasManager.Instance.IsDisplayInfomer) {
			if (InputManager.Released ()) {
				if (T_Count == 1) {
					flg1 = true;
				}
				if (T_Count == 2) {
					flg2 = true;
				}
				if (T_Count == 3) {
					flg3 = true;
				}
				if (T_Count == 4) {
					flg4 = true;
				}
				if (T_Count == 5) {
					flg5 = true;
				}
				if (T_Count == 6) {
					flg6 = true;
				}
				if (T_Count == 7) {
					flg7 = true;
				}
				if (T_Count == 8) {
					flg8 = true;
				}
				if (T_Count == 9) {
					flg9 = true;
				}
			}
			// A flag is raised only by a release and cleared in the same frame after T_Count
			// increments, so each tap advances exactly one line.
			if (flg1) {
				HomeCanvasManager.Instance.InfomerChangeSurface(4);
				explanationtext.text = Wire.Util.Localize("event23:talk01");
				flg1 = false;
				T_Count++;
			}
			if (flg2) {
				HomeCanvasManager.Instance.InfomerChangeSurface(4);
				explanationtext.text = Wire.Util.Localize("event23:talk02");
				flg2 = false;
				T_Count++;
			}
			if (flg3) {
				HomeCanvasManager.Instance.InfomerChangeSurface(4);
				explanationtext.text =Wire. Util.Localize("event23:talk03");
				flg3 = false;
				T_Count++;
			}
			if (flg4) {
				HomeCanvasManager.Instance.InfomerChangeSurface(5);
				explanationtext.text = Wire.Util.Localize("event23:talk04");
				flg4 = false;
				T_Count++;
			}
			if (flg5) {
				HomeCanvasManager.Instance.InfomerChangeSurface(4);
				explanationtext.text = Wire.Util.Localize("event23:talk05");
				flg5 = false;
				T_Count++;
			}
			if (flg6) {
				HomeCanvasManager.Instance.InfomerChangeSurface(0);
				explanationtext.text = Wire.Util.Localize("event23:talk06");
				flg6 = false;
				T_Count++;
			}
			if (flg7) {
				PlayerCatHome.Instance.walkAround();
				HomeCanvasManager.Instance.InfomerChangeSurface(1);
				explanationtext.text = Wire.Util.Localize("event23:talk07");
				flg7 = false;
				T_Count++;
			}
			if (flg8) {
				PlayerCatHome.Instance.wait();
				HomeCanvasManager.Instance.InfomerChangeSurface(2);
				explanationtext.text = Wire.Util.Localize("event23:talk08");
				flg8 = false;
				T_Count++;
				SoundManager.Instance.StopBGM();
			}
			if (flg9) {
				HomeCanvasManager.Instance.InfomerGetout();
				HomeCanvasManager.Instance.BalloonGetout();
				// Timer grows only in frames where the outer check still finds the balloon and
				// informer displayed.
				Timer += Time.deltaTime;
				if (Timer >= 2.0f) {
					CommonData.Instance.RevealInformerMission(6);
					// Index 21 in EventController's list is the "Event_23" entry, so this
					// completes this scene's own event.
					EventController.Instance.SetEventCompletedByEventId(21);
					string nextScene = EventController.Instance.GetEventSceneName ();
					// "Home" is what GetEventSceneName returns when no event qualifies; that case
					// goes through CanvasTalk instead of a direct scene load.
					if (nextScene != "Home") {
						ApplicationManager.Instance.Load(nextScene);
					} else {
						CanvasTalk.Instance.gotoHomeScne();
					}
					flg9 = false;
					// T_Count ends at 10, which matches no flag, so later releases do nothing.
					T_Count++;
				}
			}
		}
	}
}
