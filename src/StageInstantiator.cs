/*
 * Builds and scrolls a side-scrolling stage. Start caches the stage frame pieces, the sky
 * background and the player, then InitStage makes inactive background clones for four parallax
 * layers and per-level clones of the parts in objectPartsPack. Each Update lays out object parts
 * and background parts ahead of StageScrollManager's left frame edge and retires object parts left
 * behind. While scrolling is enabled it also moves the frame and the layers, and it raises the
 * stage level for each 200 units of progress. LateUpdate carries the sky background along with the
 * camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageInstantiator : MonoBehaviour {
	public enum InstantiateMode {
		Sequence,
		Random
	}
	public InstantiateMode instantiateMode;

	[SerializeField]
	private GameObject skyBackground;
	private RectTransform skyBackgroundRT;
	[SerializeField]
	private GameObject stageFrame;
	[SerializeField]
	public GameObject stackEvent;
	[SerializeField]
	private GameObject[] skyObjectParts;
	[SerializeField]
	private GameObject[] backBuildingParts;
	[SerializeField]
	private GameObject[] middleBackBuildingParts;
	[SerializeField]
	private GameObject[] buildingParts;

	/// <summary>
	/// Pool and cursor for one background layer. idx is the next clone to place and wraps around
	/// partsList, and createdLine is the x where that clone will start. A scrollSpeed of s makes
	/// scrollBackGround shift the layer by (1 - s) of each scroll step.
	/// </summary>
	private class BackObjectData {
		public List<GameObject> partsList;
		public int idx;
		public float createdLine;
		public float scrollSpeed;

		public BackObjectData(float speed) {
			this.partsList = new List<GameObject>();
			this.idx = 0;
			this.createdLine = 0.0f;
			this.scrollSpeed = speed;
		}
	}
	private BackObjectData skyObjectData;
	private BackObjectData backBuildingObjectData;
	private BackObjectData middleBackBuildingObjectData;
	private BackObjectData buildingObjectData;
	/// <summary>
	/// Example: 0.1 shifts sky parts by 0.9 of each scroll step, while 1.0 leaves building parts
	/// unshifted.
	/// </summary>
	[SerializeField]
	private float scrollSpeedSky   = 0.1f;
	[SerializeField]
	private float scrollSpeedBackBuilding = 0.5f;
	[SerializeField]
	private float scrollSpeedMiddleBackBuilding = 0.8f;
	[SerializeField]
	private float scrollSpeedBuilding = 1.0f;

	/// <summary>
	/// Object parts are laid out until createdObjectLine reaches the frame's left edge plus 80. A
	/// part is retired once its right edge is 80 left of that edge.
	/// </summary>
	private float createOffset = 80;
	/// <summary>
	/// Background layers are filled further ahead, up to the left edge plus 120.
	/// </summary>
	private float createOffsetBack = 120;

	private float startLine = 30;
	[SerializeField]
	private ObjectPartsPack objectPartsPack;
	private List<ObjectPartsList> objectPartsLists;
	/// <summary>
	/// Object part clones keyed by level index. While playing, they are reused in a cycle and no
	/// new ones are created.
	/// </summary>
	private Dictionary<int, List<GameObject>> objectPartsDict;
	/// <summary>
	/// Next clone in the current level's list. It goes back to 0 on every level up.
	/// </summary>
	private int opIdx;
	/// <summary>
	/// Right end of the last placed object part, which is where the next part starts. DispatchBoss
	/// puts the boss here too.
	/// </summary>
	private float createdObjectLine;
	private List<GameObject> activeObjectsParts;

	[SerializeField]
	private GameObject boss;
	private bool normaCleared = false;

	/// <summary>
	/// Camera position from the last LateUpdate. The sky background is moved by the camera's change
	/// since then.
	/// </summary>
	private Vector3 cameraPrevPos;

	/// <summary>
	/// Level n starts once progress goes past n * 200; for example, level 1 after 200 and level 2
	/// after 400.
	/// </summary>
	private const float LEVEL_UP_INTERVAL = 200.0f;

	void Awake() {
		// Only the first instance to wake up becomes Instance; later ones leave it as it is.
		if (!_instance) _instance = this;
	}

	private static StageInstantiator _instance = null;
	public static StageInstantiator Instance {
		get {return _instance;}
	}

	void Start () {
		// init stage frame
		stageTop    = stageFrame.transform.Find("StageTop").gameObject;
		stageBottom = stageFrame.transform.Find("StageBottom").gameObject;
		stageRight  = stageFrame.transform.Find("StageRight").gameObject;
		// Start positions are kept so that UpdateScroll sets each frame piece to start + offset
		// instead of adding to where it is now.
		stageTopInitPos    = stageTop.transform.position;
		stageBottomInitPos = stageBottom.transform.position;
		stageRightInitPos  = stageRight.transform.position;

		// init background
		skyBackgroundRT = this.skyBackground.GetComponent<RectTransform>();

		player = GameObject.Find("Player");
		// The scroll offset is measured from the player's starting x.
		playerInitPosX = player.transform.position.x;

		if (stackEvent != null) {
			stackEvent.SetActive (false);
		}
		InitStage();
	}

	private void InitStage() {
		// init back parts 用のプール
		// 起動時にすべてのBackObjectをdisactiveにして保持
		this.skyObjectData = new BackObjectData(this.scrollSpeedSky);
		// Each layer prefab is cloned once and kept inactive. ActivateNextBackParts then cycles
		// through these clones.
		for (int i = 0; i < this.skyObjectParts.Length; i++) {
			GameObject go = this.skyObjectParts[i];
			GameObject clone = (GameObject)Instantiate (go, go.transform.position, go.transform.rotation);
			skyObjectData.partsList.Add (clone);
			clone.SetActive (false);
		}
		this.backBuildingObjectData = new BackObjectData(this.scrollSpeedBackBuilding);
		for (int i = 0; i < this.backBuildingParts.Length; i++) {
			GameObject go = this.backBuildingParts[i];
			GameObject clone = (GameObject)Instantiate (go, go.transform.position, go.transform.rotation);
			backBuildingObjectData.partsList.Add (clone);
			clone.SetActive (false);
		}
		this.middleBackBuildingObjectData = new BackObjectData(this.scrollSpeedMiddleBackBuilding);
		for (int i = 0; i < this.middleBackBuildingParts.Length; i++) {
			GameObject go = this.middleBackBuildingParts[i];
			GameObject clone = (GameObject)Instantiate (go, go.transform.position, go.transform.rotation);
			middleBackBuildingObjectData.partsList.Add (clone);
			clone.SetActive (false);
		}
		this.buildingObjectData = new BackObjectData(this.scrollSpeedBuilding);
		for (int i = 0; i < this.buildingParts.Length; i++) {
			GameObject go = this.buildingParts[i];
			GameObject clone = (GameObject)Instantiate (go, go.transform.position, go.transform.rotation);
			buildingObjectData.partsList.Add (clone);
			clone.SetActive (false);
		}

		// init object parts
		this.objectPartsLists = this.objectPartsPack.GetObjectPartsLists();
		this.activeObjectsParts = new List<GameObject>();
		this.objectPartsDict = new Dictionary<int, List<GameObject>>();
		this.createdObjectLine = this.startLine;
		// Clones are grouped by level index in pack order. A level with an empty list gets no key,
		// so each level needs at least one part.
		for (int i = 0; i < this.objectPartsLists.Count; i++) {
			ObjectPartsList list = this.objectPartsLists[i];
			foreach (GameObject go in list.GetObjectParts()) {
				GameObject clone = (GameObject)Instantiate (go, go.transform.position, go.transform.rotation);
				if (!this.objectPartsDict.ContainsKey(i)) {
					this.objectPartsDict.Add(i, new List<GameObject>());
				}
				this.objectPartsDict[i].Add(clone);
			}
		}
		// Highest level index; for example, three lists give levels 0 to 2.
		this.stageLevelMax = this.objectPartsLists.Count - 1;

		// ボスはdisactive
		if (this.boss != null) {
			this.boss.SetActive (false);
		}
	}

	void Update () {
		float scrollLeft = StageScrollManager.Instance.GetFrameSizeLeft ();
		float lineL = scrollLeft + this.createOffset;
		// Each pass adds one part's width to createdObjectLine, so widths must be positive for
		// this loop to end. A large jump of the frame can place several parts in one frame.
		while (this.createdObjectLine < lineL) {
			this.ActivateNextObjectParts();
		}
		// lineL - 160 comes to scrollLeft - 80.
		this.checkInactive(lineL - createOffset*2.0f);

		// The line is now scrollLeft + 120, for the background layers.
		lineL += this.createOffsetBack - this.createOffset;
		this.ActivateBackObjects(this.skyObjectData, lineL);
		this.ActivateBackObjects(this.backBuildingObjectData, lineL);
		this.ActivateBackObjects(this.middleBackBuildingObjectData, lineL);
		this.ActivateBackObjects(this.buildingObjectData, lineL);

		// Frame and layers only move while scrolling is on, but parts are still laid out and
		// retired from the frame edge either way.
		if (StageScrollManager.Instance.IsScrollEnabled()) {
			this.UpdateScroll();
		}

		// Example: at level 0, a progress of 201 is past 200, so the level goes to 1; the next
		// rise needs more than 400. There are no rises at stageLevelMax.
		if (this.progress > (this.stageLevel + 1) * LEVEL_UP_INTERVAL && this.stageLevel < this.stageLevelMax) {
			this.incrementStageLevel();
		}
	}

	// カメラの描画の後に実行
	void LateUpdate () {

		// Adds the camera's x movement since the last frame to the sky background, so the
		// background keeps its place on screen.
		if(StageScrollManager.Instance.IsScrollEnabled()) {
			this.skyBackgroundRT.position = new Vector3(skyBackgroundRT.position.x + Camera.main.gameObject.transform.position.x - cameraPrevPos.x, skyBackgroundRT.position.y, skyBackgroundRT.position.z);
		}
		// Recorded on every frame, even with scrolling off, so that turning scrolling back on does
		// not apply all the paused camera movement at once.
		this.cameraPrevPos = Camera.main.gameObject.transform.position;
	}


	private void UpdateScroll() {
		// Takes the larger of the player's distance from its start and the last offset plus the
		// scroll speed, so the frame moves at least at scroll speed and follows the player who
		// runs ahead. Example: with prevOffsetX 10 and speed 0.05, a player 9 from the start gives
		// 10.05, and one 12 from the start gives 12.
		float offsetX = Mathf.Max(player.transform.position.x - playerInitPosX, this.prevOffsetX + StageScrollManager.Instance.getScrollSpeed ());
		this.progress = offsetX;
		// ステージ枠を移動
		stageTop.transform.position = stageTopInitPos + Vector3.right * offsetX;
		stageBottom.transform.position = stageBottomInitPos + Vector3.right * offsetX;
		// When forceScroll is set, the right piece stays where it was last put while top and
		// bottom keep moving.
		if (!this.forceScroll) {
			// ゴールで移動を止める
			stageRight.transform.position = stageRightInitPos + Vector3.right * offsetX;
		}

		// Only this frame's change goes to the layers, because each part keeps its own position.
		float scrollDiff = offsetX - this.prevOffsetX;
		this.scrollBackGround(this.skyObjectData, scrollDiff);
		this.scrollBackGround(this.backBuildingObjectData, scrollDiff);
		this.scrollBackGround(this.middleBackBuildingObjectData, scrollDiff);
		this.scrollBackGround(this.buildingObjectData, scrollDiff);

		this.prevOffsetX = offsetX;
	}

	/// <summary>
	/// An empty layer is skipped; otherwise the loop would never end, and the modulo in
	/// ActivateNextBackParts would divide by zero.
	/// </summary>
	private void ActivateBackObjects(BackObjectData data, float line) {
		if (data.partsList.Count == 0) return;
		while (data.createdLine < line) {
			this.ActivateNextBackParts(data);
		}
	}
	#region StageLevel
	private void ActivateNextObjectParts() {
		// Takes the current level's clone at opIdx and changes only its x, keeping the y and z
		// from the prefab.
		GameObject opr = this.objectPartsDict[this.stageLevel][this.opIdx];
		opr.transform.position = new Vector3(this.createdObjectLine, opr.transform.position.y, opr.transform.position.z);
		this.activeObjectsParts.Add(opr);
		// Objects inside the part get ActivateObjects only when activateObjects is set, while
		// checkInactive sends InactivateObjects in every case.
		if (this.activateObjects) opr.SendMessage("ActivateObjects");
		this.createdObjectLine += opr.GetComponent<ObjectParts>().width;
		// The index wraps around; with three clones, opIdx goes 0, 1, 2, 0.
		this.opIdx = (this.opIdx + 1) % this.objectPartsDict[this.stageLevel].Count;
	}

	private void checkInactive(float line) {
		// 画面から出たオブジェクトパーツのオブジェクトをInactiveに
		for (int i = this.activeObjectsParts.Count - 1; i >= 0; i--) {
			GameObject opr = this.activeObjectsParts[i];
			// A part is retired only when its full width lies left of line.
			if (opr.transform.position.x + opr.GetComponent<ObjectParts>().width < line) {
				opr.SendMessage("InactivateObjects");
				this.activeObjectsParts.Remove(opr);
			}
		}
	}

	private void ActivateNextBackParts(BackObjectData data) {
		GameObject bop = data.partsList [data.idx];
		bop.SetActive (true);
		// The part gets its start x through Activate. createdLine then moves past the part by its
		// BackParts width.
		bop.SendMessage ("Activate", data.createdLine);
		data.createdLine += bop.GetComponent<BackParts>().width;
		data.idx = (data.idx + 1) % data.partsList.Count;
	}
	public bool activateObjects = false;
	private void incrementStageLevel() {
		// Clamped to stageLevelMax. The new level starts from its first part.
		this.stageLevel = Mathf.Min(this.stageLevel + 1, this.stageLevelMax);
		this.opIdx = 0;
	}
	#endregion StageLevel

	#region ScrollBackGround
	public bool forceScroll = false;
	private void scrollBackGround(BackObjectData data, float scrollDiff) {
		if (data.partsList.Count == 0) return;

		foreach (GameObject go in data.partsList) {
			if (!go.activeSelf) continue;
			// Only active parts move, each by scrollDiff * (1 - scrollSpeed). With scrollDiff 2,
			// the sky at 0.1 gets 1.8 and the buildings at 1.0 get 0.
			go.GetComponent<BackParts>().ScrollBack(scrollDiff * (1.0f - data.scrollSpeed));
		}
		// The creation line takes the same shift, so the next part still lines up with the shifted
		// ones.
		data.createdLine += scrollDiff * (1.0f - data.scrollSpeed);
	}
	#endregion ScrollBackGround

	#region Boss
	//ステージスタートメッセージ表示処理
	IEnumerator WaitForRealInterval(float interval) {
		// realtimeSinceStartup does not follow Time.timeScale, so the balloon and informer stay
		// for interval real seconds even when the time scale is 0.
		float start = Time.realtimeSinceStartup;
		HomeCanvasManager.Instance.BalloonAppear();
		HomeCanvasManager.Instance.InfomerAppear();
		while (Time.realtimeSinceStartup < start + interval)
		{
			yield return null; // wait one frame
		}
		HomeCanvasManager.Instance.BalloonGetout();
		HomeCanvasManager.Instance.InfomerGetout();
	}

	public void DispatchBoss() {
		if (Life.Instance.GetLifePoint() > 0) {
		}
		// Places the boss at createdObjectLine, the right end of the laid-out parts, keeping its
		// own y. IsNormaCleared then returns true.
		this.boss.SetActive(true);
		this.boss.transform.position = new Vector3(createdObjectLine, this.boss.transform.position.y, 0);
		normaCleared = true;
	}

	public bool IsNormaCleared() {
		return this.normaCleared;
	}
	#endregion Boss

	#region Stage Frame
	private GameObject stageTop;
	private Vector3 stageTopInitPos;
	private GameObject stageBottom;
	private Vector3 stageBottomInitPos;
	private GameObject stageRight;
	private Vector3 stageRightInitPos;
	private float prevOffsetX = 0.0f;
	/// <summary>
	/// Index into objectPartsDict for the parts now being laid out.
	/// </summary>
	private int  stageLevel      = 0;
	private int  stageLevelMax   = 0;
	/// <summary>
	/// The last scroll offset, which Update compares with the level thresholds.
	/// </summary>
	private float progress       = 0.0f;
	#endregion Stage Frame

	#region player
	private GameObject player;
	private float playerInitPosX;
	#endregion player
}
