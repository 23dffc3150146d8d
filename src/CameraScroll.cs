/*
 * Drives the opening camera move from the preview view to the player-follow position and size,
 * then starts play. Start chooses the path: endless mode snaps the camera at once and hands over
 * to EndlessGameManager, short VR hands over to ShortVRGameManager, and any other mode calls
 * SkipPreview, which completes straight away. In short VR the first SkipPreview call starts a
 * linear tween, and a later call replaces it with a 0.5 s one. cameraScrollCompleted dispatches
 * the player, turns GameInput back on and hides the preview objects.
 */
using UnityEngine;

public class CameraScroll : MonoBehaviour
{
	private Vector2 targetPos;
	bool isEnableSkip;

	[SerializeField]
	float tweenSpeed = 30.0f;

	bool scrollStarted = false;
	bool scrollSkipped = false;

	GameObject gameInput;

	void Awake()
	{
		// GameInput stays off until CompleteHandler turns it back on; Find returns only active
		// objects, so it must be active when the scene loads.
		gameInput = GameObject.Find("GameInput");
		gameInput.SetActive(false);
	}

	// Use this for initialization
	void Start()
	{
		targetPos = CameraMotionManager.Instance.GetPlayerFollowCameraPosition();

		if(CommonData.Instance.IsEndlessStageMode())
		{
			readyForEndlessStage();
			return;
		}

		if (CommonData.Instance.missionMode == CommonData.MISSION_MODE_TYPE.SHORT_VR)
		{
			ShortVRGameManager.Instance.ReadyForStart();
		}
		else
		{
			SkipPreview();
		}
	}

	void readyForEndlessStage()
	{
		Camera.main.transform.position = new Vector3(targetPos.x,targetPos.y,-10);
		EndlessGameManager.Instance.ReadyForStart();
	}

	void doScrollToPlayer()
	{
		GameObject.Find("descriptionTaptoStart").gameObject.SetActive(false);
		// Only x and y are compared; e.g. camera at (0,0), target (60,0), tweenSpeed 30 gives a 2
		// s tween.
		float distance = Vector2.Distance(new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.y), targetPos);

		float time = distance / tweenSpeed;
		
		// The move and size tweens share the same time and linear ease so they end together; only
		// the move tween reports completion.
		iTween.MoveTo(Camera.main.gameObject, iTween.Hash(new object[] {
			"x", targetPos.x,
			"y", targetPos.y,
			"time", time, 
			"oncomplete", "cameraScrollCompleted",
			"oncompletetarget", gameObject,
			"easeType", iTween.EaseType.linear}));
		
		// ValueTo on this object calls UpdateCameraSize each frame with the current interpolated
		// size.
		iTween.ValueTo(gameObject, iTween.Hash(new object[]{
			"from", Camera.main.orthographicSize, 
			"to", CameraMotionManager.Instance.GetPlayerFollowCameraSize(), 
			"time", time, 
			"onUpdate", "UpdateCameraSize",
			"easeType", iTween.EaseType.linear}));
	}

	void UpdateCameraSize(float size)
	{
		Camera.main.orthographicSize = size;
	}

	void CompleteHandler()
	{
		CommonData.Instance.pushedRetryButton = false;
		CameraMotionManager.Instance.StartGame();
		gameInput.SetActive(true);
	}

	void cameraScrollCompleted()
	{
		if(CommonData.Instance.IsEndlessStageMode())
		{
			EndlessGameManager.Instance.DispatchPlayer();
		}
		else if (CommonData.Instance.missionMode == CommonData.MISSION_MODE_TYPE.SHORT_VR)
		{
			ShortVRGameManager.Instance.DispatchPlayer();
		}

		CompleteHandler();

		// Each preview object is hidden only if it is still active, since Find skips inactive
		// objects.
		if (GameObject.Find("PreviewSkipButton") != null)
		{
			GameObject.Find("PreviewSkipButton").SetActive(false);
		}

		if (GameObject.Find("PreviewBackScreen") != null)
		{
			GameObject.Find("PreviewBackScreen").SetActive(false);
		}
	}
	
	public void SkipPreview()
	{
		// The first short VR call starts the scroll and tutorial; a later call switches to
		// skipScroll, whose scrollSkipped check keeps further calls from restarting the tweens.
		if (CommonData.Instance.missionMode == CommonData.MISSION_MODE_TYPE.SHORT_VR)
		{
			if (FindObjectOfType<KoumoriPathMove>() != null
				&& FindObjectOfType<KoumoriPathMove>().GetComponent<KoumoriPathMove>() != null)
			{
				FindObjectOfType<KoumoriPathMove>().GetComponent<KoumoriPathMove>().StartMove();
			}

			if (!scrollStarted)
			{
				doScrollToPlayer();

				scrollStarted = true;

				if (TutorialController.Instance != null)
				{
					TutorialController.Instance.Play();
				}
			}
			else
			{
				skipScroll();
				scrollSkipped = true;
			}
		}
		else
		{
			// Other modes complete at once and leave the camera where it is.
			cameraScrollCompleted();
		}
	}

	void skipScroll()
	{
		if (scrollSkipped)
		{
			return;
		}

		// Both running tweens are stopped before new 0.5 s ones start from the current position
		// and size, so two MoveTo tweens never run on the camera together.
		iTween.Stop(Camera.main.gameObject);
		iTween.Stop(gameObject);

		float time = 0.5f;

		iTween.MoveTo(Camera.main.gameObject, iTween.Hash(new object[] {
			"x", targetPos.x,
			"y", targetPos.y,
			"time", time, 
			"oncomplete", "cameraScrollCompleted",
			"oncompletetarget", gameObject,
			"easeType", iTween.EaseType.linear}));
		
		iTween.ValueTo(gameObject, iTween.Hash(new object[]{
			"from", Camera.main.orthographicSize, 
			"to", CameraMotionManager.Instance.GetPlayerFollowCameraSize(), 
			"time", time, 
			"onUpdate", "UpdateCameraSize",
			"easeType", iTween.EaseType.linear}));
	}

	bool isRetry()
	{
		return CommonData.Instance.pushedRetryButton;
	}

}
