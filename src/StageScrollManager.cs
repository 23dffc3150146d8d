/*
 * Holds the four frame walls around the play area and, once scrolling is enabled, moves the left
 * and right walls each frame. Forced mode pins the left wall to the camera's left edge and keeps
 * the right wall 1000 units past it. EndlessVR mode creeps the trailing wall toward the player and
 * keeps the leading wall 50 units ahead of the player, on the side given by CommonData's endless
 * direction. Other code reads the wall positions through the GetFrameSize getters, and
 * refreshPosition puts the walls back where Awake found them.
 */
using UnityEngine;

public class StageScrollManager : MonoBehaviour {
	public enum ScrollMode
	{
		None,
		Forced,
		EndlessVR
	}
	//だれでもいいからアクセスできるようにinstance化
	static StageScrollManager _instance = null;
	public static StageScrollManager Instance{
		get{
			return _instance;
		}
	}
	//フレームのオブジェクト
	GameObject stageTop;
	GameObject stageBottom;
	GameObject stageLeft;
	GameObject stageRight;

	GameObject player;

	Vector2 stageTopInitPos;
	Vector2 stageLeftInitPos;
	Vector2 stageRightInitPos;
	Vector2 stageBottomInitPos;

	Pause pause;

	[SerializeField]
	float scrollSpeed = 0.12f;

	[SerializeField]
	public ScrollMode scrollMode = ScrollMode.None;

	bool scrollEnabled = false;

	void Awake () {
		// The first instance to wake becomes Instance; later ones still run but can't be reached
		// through it.
		if (!_instance) {
			_instance = this;
		}

		//オブジェクトの検索
		player = GameObject.Find ("Player");

		stageTop = GameObject.Find ("StageTop");
		stageBottom = GameObject.Find ("StageBottom");
		stageLeft = GameObject.Find ("StageLeft");
		stageRight = GameObject.Find ("StageRight");

		// Storing as Vector2 drops z, so refreshPosition writes the walls back with z 0.
		stageTopInitPos = stageTop.transform.position;
		stageBottomInitPos = stageBottom.transform.position;
		stageLeftInitPos = stageLeft.transform.position;
		stageRightInitPos = stageRight.transform.position;

		// Awake needs active objects named Player, StageTop, StageBottom, StageLeft, StageRight
		// and Pause; a missing one throws here.
		pause = (Pause)GameObject.Find ("Pause").GetComponent ("Pause");

	}

	public void refreshPosition()
	{
		stageTop.transform.position = stageTopInitPos;
		stageBottom.transform.position = stageBottomInitPos;
		stageLeft.transform.position = stageLeftInitPos;
		stageRight.transform.position = stageRightInitPos;
	}

	//フレーム壁スクロール
	void Update () {
		// Until setScrollEnabled(true) is called, the walls stay put.
		if (!scrollEnabled)
		{
			return;
		}

		if (IsForcedScroll())
		{
			doForceScroll();
		}
		else if (IsVREndlessScroll())
		{
			noTurnBackScroll();
		}
	}

	public bool IsVREndlessScroll()
	{
		return scrollMode == ScrollMode.EndlessVR;
	}

	public bool IsForcedScroll()
	{
		return scrollMode == ScrollMode.Forced;
	}

	void noTurnBackScroll()
	{
		if(CommonData.Instance.endlessDirection == CommonData.ENDLESS_DIRECTION_TYPE.RIGHT)
		{
			// 左画面を自動更新
			if(stageLeft.transform.position.x + 50 < player.transform.position.x)
			{
				float tempStagePosX = stageLeft.transform.position.x + scrollSpeed * Time.deltaTime * 60.0f;
				
				float aspect = ((float)Screen.width) / ((float)Screen.height);
				// Camera left edge is center x minus orthographicSize times aspect, e.g. 100 − 10
				// × 16/9 ≈ 82.2; Max moves the wall up to that edge if it has fallen behind.
				float cameraLeftX = Camera.main.gameObject.transform.position.x - Camera.main.orthographicSize * aspect;
				float limitLeftX = Mathf.Max(tempStagePosX,cameraLeftX);
				
				stageLeft.transform.position = new Vector3(limitLeftX,stageLeft.transform.position.y,stageLeft.transform.position.z);
			}
			
			// 右画面を自動更新（ジャンプ）
			stageRight.transform.position = new Vector3(player.transform.position.x + 50, stageRight.transform.position.y, stageRight.transform.position.z);
		}
		else if(CommonData.Instance.endlessDirection == CommonData.ENDLESS_DIRECTION_TYPE.LEFT)
		{
			// 右画面を自動更新
			
			if(stageRight.transform.position.x - 50 > player.transform.position.x)
			{
				float tempStagePosX = stageRight.transform.position.x - scrollSpeed * Time.deltaTime * 60.0f;
				
				float aspect = ((float)Screen.width) / ((float)Screen.height);
				float cameraRightX = Camera.main.gameObject.transform.position.x + Camera.main.orthographicSize * aspect;
				float limitRightX = Mathf.Min(tempStagePosX,cameraRightX);
				// The clamped wall is moved only if it stays right of the player, so it never
				// passes over the player.
				if(limitRightX > player.transform.position.x)
				{
				stageRight.transform.position = new Vector3(limitRightX,stageRight.transform.position.y,stageRight.transform.position.z);
				}
			}
			
			// 左画面を自動更新（ジャンプ）
			stageLeft.transform.position = new Vector3(player.transform.position.x - 50, stageLeft.transform.position.y, stageLeft.transform.position.z);
		}
	}

	void doForceScroll()
	{
		float tempStagePosX = stageLeft.transform.position.x + scrollSpeed * Time.deltaTime * 60.0f;
		
		float aspect = ((float)Screen.width) / ((float)Screen.height);
		float cameraLeftX = Camera.main.gameObject.transform.position.x - Camera.main.orthographicSize * aspect;
		// In forced mode the left wall tracks the camera's left edge directly rather than stepping
		// by scrollSpeed.
		float limitLeftX = cameraLeftX;
		stageLeft.transform.position = new Vector3(limitLeftX,stageLeft.transform.position.y,stageLeft.transform.position.z);
		// 右画面を自動更新（ジャンプ）
		stageRight.transform.position = stageLeft.transform.position + Vector3.right * 1000;
	}

	//上フレーム壁のy座標を取得
	public float GetFrameSizeTop()
	{
		return stageTop.transform.position.y;
	}

	//下フレーム壁のy座標を取得
	public float GetFrameSizeBottom()
	{
		return stageBottom.transform.position.y;
	}
	
	//左フレーム壁のx座標を取得
	public float GetFrameSizeLeft()
	{
		return stageLeft.transform.position.x;
	}
	
	//右フレーム壁のx座標を取得
	public float GetFrameSizeRight()
	{
		return stageRight.transform.position.x;
	}


	public float getScrollSpeed()
	{
		// Returns the same per-frame step as noTurnBackScroll, or 0 while scrolling is disabled.
		return scrollEnabled?scrollSpeed * Time.deltaTime * 60.0f:0.0f;
	}

	public void setScrollEnabled(bool enabled)
	{
		scrollEnabled = enabled;
	}

	public bool IsScrollEnabled()
	{
		return scrollEnabled;
	}
	
}
