/*
 * Builds a scrolling stage from background layers and object parts, and playingMode picks between
 * playing it and previewing its layout. InitStage always makes inactive clones of the four
 * parallax layers. In playing mode it also clones object parts per level, and Update and
 * LateUpdate lay out, retire and scroll them from StageScrollManager's frame edge. In preview mode
 * InitStage lays out every level once as fixed clones. It marks each part's end with a blue line
 * and each level boundary with a red line, and the per-frame methods return at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageInstantiatorEditor : MonoBehaviour {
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
	private GameObject[] skyObjectParts;
	[SerializeField]
	private GameObject[] backBuildingParts;
	[SerializeField]
	private GameObject[] middleBackBuildingParts;
	[SerializeField]
	private GameObject[] buildingParts;

	/// <summary>
	/// One layer's pool. idx wraps around partsList, createdLine is where the next clone starts,
	/// and the layer is shifted by (1 - scrollSpeed) of each scroll step.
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
	/// Example: the sky at 0.1 moves 0.9 of a scroll step, while buildings at 1.0 are not moved by
	/// scrollBackGround.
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
	/// In playing mode, parts are laid out up to 80 past the frame's left edge.
	/// </summary>
	private float createOffset = 80;
	/// <summary>
	/// Background layers are filled up to 120 past that edge.
	/// </summary>
	private float createOffsetBack = 120;

	/// <summary>
	/// x of the first part in both modes.
	/// </summary>
	private float startLine = 30;
	[SerializeField]
	private ObjectPartsPack objectPartsPack;
	private List<ObjectPartsList> objectPartsLists;
	/// <summary>
	/// Play-mode clones keyed by level index and reused in a cycle.
	/// </summary>
	private Dictionary<int, List<GameObject>> objectPartsDict;
	private int opIdx;
	/// <summary>
	/// Right end of the last part placed. The next part, and the boss, go here.
	/// </summary>
	private float createdObjectLine;
	private List<GameObject> activeObjectsParts;

	[SerializeField]
	private GameObject boss;
	private bool normaCleared = false;

	private Vector3 cameraPrevPos;

	/// <summary>
	/// Level width in both modes: in preview, level n ends at n * 200; in play, level n starts once
	/// progress passes n * 200.
	/// </summary>
	private const float LEVEL_UP_INTERVAL = 200.0f;

	void Awake() {
		// The first instance to wake up stays as Instance.
		if (!_instance) _instance = this;
	}

	private static StageInstantiatorEditor _instance = null;
	public static StageInstantiatorEditor Instance {
		get {return _instance;}
	}

	void Start () {
		// init stage frame
		stageTop    = stageFrame.transform.Find("StageTop").gameObject;
		stageBottom = stageFrame.transform.Find("StageBottom").gameObject;
		stageRight  = stageFrame.transform.Find("StageRight").gameObject;
		// Start positions are kept so that the frame pieces are set to start + offset each frame,
		// with nothing added up.
		stageTopInitPos    = stageTop.transform.position;
		stageBottomInitPos = stageBottom.transform.position;
		stageRightInitPos  = stageRight.transform.position;

		// init background
		skyBackgroundRT = this.skyBackground.GetComponent<RectTransform>();

		player = GameObject.Find("Player");
		// The scroll offset is measured from here.
		playerInitPosX = player.transform.position.x;

		InitStage();
	}

	private void InitStage() {
		// init back parts 用のプール
		// 起動時にすべてのBackObjectをdisactiveにして保持
		this.skyObjectData = new BackObjectData(this.scrollSpeedSky);
		// Each prefab is cloned once and kept inactive until ActivateNextBackParts uses it.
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
		if (this.playingMode) {
			this.initObjectPartsLists();
		}
		else {
			this.initObjectPartsPreview();
		}

		// ボスはdisactive
		if (this.boss != null) {
			this.boss.SetActive (false);
		}
	}

	/// <summary>
	/// Lays out all levels once as new clones, which are never reused or retired. Level n keeps
	/// adding parts while the line is under n * 200, so its last part may run past the boundary,
	/// and the next level starts from there. Example with startLine 30 and widths of 50: level 1
	/// parts end at 80, 130, 180 and 230, the red line is at 200, and level 2 starts at 230.
	/// </summary>
	void initObjectPartsPreview() {
		// init object parts
		this.createdObjectLine = this.startLine;

		// 距離線を引く
		this.drawBlueLine(this.createdObjectLine, -1, null);

		// Levels count from 1 here, so list n - 1 is used.
		int stageLevel = 1;
		this.objectPartsLists = this.objectPartsPack.GetObjectPartsLists();
		for (; stageLevel <= this.objectPartsLists.Count; stageLevel++) {
			ObjectPartsList list = this.objectPartsLists[stageLevel-1];
			GameObject[] op = list.GetObjectParts();
			int    idx      = 0;
			while (this.createdObjectLine < LEVEL_UP_INTERVAL * stageLevel) {
				GameObject go = op[idx];
				// Placed at the prefab's own position shifted right by createdObjectLine. In play
				// mode, x is set to the line instead.
				GameObject opr = (GameObject)Instantiate (go, go.transform.position + Vector3.right*this.createdObjectLine, go.transform.rotation);
				// In preview the part's contents are activated in every case.
				opr.SendMessage("ActivateObjects");
				this.createdObjectLine += opr.GetComponent<ObjectParts>().width;

				// 青線を引く
				this.drawBlueLine(this.createdObjectLine, idx, opr);

				// The index wraps, so each blue line's label is the part's index in its level
				// list.
				idx = (idx + 1) % op.Length;
			}
			// レベル区切りの線を引きますね
			this.drawRedLine(LEVEL_UP_INTERVAL * stageLevel, stageLevel);
		}
	}

	/// <summary>
	/// Draws a vertical line from y 50 to -5, labelled with the level number. redLineObj needs a
	/// LineRenderer and a child "text" with a TextMesh.
	/// </summary>
	private void drawRedLine(float x, int idx) {
		GameObject go = Instantiate(this.redLineObj, new Vector3(x, 0, 0), Quaternion.identity) as GameObject;
		LineRenderer lr = go.GetComponent<LineRenderer>();
		lr.SetPosition(0, new Vector3(x,  50, 0));
		lr.SetPosition(1, new Vector3(x, -5, 0));
		go.transform.Find("text").GetComponent<TextMesh>().text = idx.ToString();
	}

	/// <summary>
	/// Draws a shorter line from y 10 to -5, labelled with the list index and the part name minus
	/// "(Clone)". The first call passes -1 and no part, so it gets an empty name. blueLineObj needs
	/// "text" and "name" children with TextMesh.
	/// </summary>
	private void drawBlueLine(float x, int idx, GameObject op) {
		GameObject go = Instantiate(this.blueLineObj, new Vector3(x, 0, 0), Quaternion.identity) as GameObject;
		LineRenderer lr = go.GetComponent<LineRenderer>();
		lr.SetPosition(0, new Vector3(x,  10, 0));
		lr.SetPosition(1, new Vector3(x, -5, 0));
		string opname = string.Empty;
		if (op != null) {
			opname = op.name;
		}
		go.transform.Find("text").GetComponent<TextMesh>().text = idx.ToString();
		go.transform.Find("name").GetComponent<TextMesh>().text = opname.Replace("(Clone)", string.Empty);
	}

	/// <summary>
	/// Makes one clone for each listed part, grouped by level index, for ActivateNextObjectParts to
	/// reuse.
	/// </summary>
	void initObjectPartsLists () {
		this.objectPartsLists = this.objectPartsPack.GetObjectPartsLists();
		this.activeObjectsParts = new List<GameObject>();
		this.objectPartsDict = new Dictionary<int, List<GameObject>>();
		this.createdObjectLine = this.startLine;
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
		// Highest level index; three lists give 0 to 2.
		this.stageLevelMax = this.objectPartsLists.Count - 1;
	}

	[SerializeField]
	private bool playingMode = false;

	[SerializeField]
	private GameObject redLineObj;
	[SerializeField]
	private GameObject blueLineObj;

	void Update () {
		// Preview builds everything in Start, so nothing happens per frame.
		if (!playingMode) return;

		float scrollLeft = StageScrollManager.Instance.GetFrameSizeLeft ();
		float lineL = scrollLeft + this.createOffset;
		// Each pass moves the line by one part's width, so widths must be positive for the loop to
		// end.
		while (this.createdObjectLine < lineL) {
			this.ActivateNextObjectParts();
		}
		// lineL - 120 comes to scrollLeft - 40, so parts are retired once their right edge is 40
		// left of the frame edge.
		this.checkInactive(lineL - createOffset*1.5f);

		// Moves the line to scrollLeft + 120 for the layers.
		lineL += this.createOffsetBack - this.createOffset;
		this.ActivateBackObjects(this.skyObjectData, lineL);
		this.ActivateBackObjects(this.backBuildingObjectData, lineL);
		this.ActivateBackObjects(this.middleBackBuildingObjectData, lineL);
		this.ActivateBackObjects(this.buildingObjectData, lineL);

		if (StageScrollManager.Instance.IsScrollEnabled()) {
			this.UpdateScroll();
		}

		// Example: level 0 goes to 1 once progress is past 200, and to 2 past 400. It stops at
		// stageLevelMax.
		if (this.progress > (this.stageLevel + 1) * LEVEL_UP_INTERVAL && this.stageLevel < this.stageLevelMax) {
			this.incrementStageLevel();
		}
	}

	// カメラの描画の後に実行
	void LateUpdate () {
		if (!playingMode) return;

		if(StageScrollManager.Instance.IsScrollEnabled()) {
			// Moves the sky background by the camera's x change since the last frame, so it stays
			// put on screen.
			this.skyBackgroundRT.position = new Vector3(skyBackgroundRT.position.x + Camera.main.gameObject.transform.position.x - cameraPrevPos.x, skyBackgroundRT.position.y, skyBackgroundRT.position.z);
		}
		// Updated even with scrolling off, so no stored-up jump happens when scrolling resumes.
		this.cameraPrevPos = Camera.main.gameObject.transform.position;
	}


	private void UpdateScroll() {
		// The larger of the player's distance from the start and the last offset plus the scroll
		// speed. With prevOffsetX 10 and speed 0.05, a player 9 along gives 10.05, and one 12
		// along gives 12.
		float offsetX = Mathf.Max(player.transform.position.x - playerInitPosX, this.prevOffsetX + StageScrollManager.Instance.getScrollSpeed ());
		this.progress = offsetX;
		// ステージ枠を移動
		stageTop.transform.position = stageTopInitPos + Vector3.right * offsetX;
		stageBottom.transform.position = stageBottomInitPos + Vector3.right * offsetX;
		// With forceScroll set, the right piece stays put while top and bottom move on.
		if (!this.forceScroll) {
			// ゴールで移動を止める
			stageRight.transform.position = stageRightInitPos + Vector3.right * offsetX;
		}

		// Only this frame's change is handed to the layers.
		float scrollDiff = offsetX - this.prevOffsetX;
		this.scrollBackGround(this.skyObjectData, scrollDiff);
		this.scrollBackGround(this.backBuildingObjectData, scrollDiff);
		this.scrollBackGround(this.middleBackBuildingObjectData, scrollDiff);
		this.scrollBackGround(this.buildingObjectData, scrollDiff);

		this.prevOffsetX = offsetX;
	}

	private void ActivateBackObjects(BackObjectData data, float line) {
		// Skipping an empty pool avoids an endless loop and a modulo by zero.
		if (data.partsList.Count == 0) return;
		while (data.createdLine < line) {
			this.ActivateNextBackParts(data);
		}
	}
	#region StageLevel
	private void ActivateNextObjectParts() {
		// Reuses the current level's clone at opIdx and sets only its x.
		GameObject opr = this.objectPartsDict[this.stageLevel][this.opIdx];
		opr.transform.position = new Vector3(this.createdObjectLine, opr.transform.position.y, opr.transform.position.z);
		this.activeObjectsParts.Add(opr);
		// Contents are activated only when activateObjects is set.
		if (this.activateObjects) opr.SendMessage("ActivateObjects");
		this.createdObjectLine += opr.GetComponent<ObjectParts>().width;
		// Wraps around: with three clones, the order is 0, 1, 2, 0.
		this.opIdx = (this.opIdx + 1) % this.objectPartsDict[this.stageLevel].Count;
	}

	private void checkInactive(float line) {
		// 画面から出たオブジェクトパーツのオブジェクトをInactiveに
		for (int i = this.activeObjectsParts.Count - 1; i >= 0; i--) {
			GameObject opr = this.activeObjectsParts[i];
			// Retired only when the part's whole width lies left of line.
			if (opr.transform.position.x + opr.GetComponent<ObjectParts>().width < line) {
				opr.SendMessage("InactivateObjects");
				this.activeObjectsParts.Remove(opr);
			}
		}
	}

	private void ActivateNextBackParts(BackObjectData data) {
		GameObject bop = data.partsList [data.idx];
		bop.SetActive (true);
		// Activate receives the start x, and createdLine then moves past the part by its width.
		bop.SendMessage ("Activate", data.createdLine);
		data.createdLine += bop.GetComponent<BackParts>().width;
		data.idx = (data.idx + 1) % data.partsList.Count;
	}
	public bool activateObjects = false;
	private void incrementStageLevel() {
		// Clamped to the top level, and the new level starts at its first part.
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
			// Only active parts shift, by scrollDiff * (1 - scrollSpeed); scrollDiff 2 gives the
			// sky 1.8.
			go.GetComponent<BackParts>().ScrollBack(scrollDiff * (1.0f - data.scrollSpeed));
		}
		// The same shift keeps the next part in line with the shown ones.
		data.createdLine += scrollDiff * (1.0f - data.scrollSpeed);
	}
	#endregion ScrollBackGround

	#region Boss
	public void DispatchBoss() {
		this.boss.SetActive(true);
		// Puts the boss at the right end of the laid-out parts and keeps its y. IsNormaCleared
		// then returns true.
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
	/// Index into objectPartsDict in playing mode.
	/// </summary>
	private int  stageLevel      = 0;
	private int  stageLevelMax   = 0;
	/// <summary>
	/// The last scroll offset, checked against the level thresholds.
	/// </summary>
	private float progress       = 0.0f;
	#endregion Stage Frame

	#region player
	private GameObject player;
	private float playerInitPosX;
	#endregion player
}
