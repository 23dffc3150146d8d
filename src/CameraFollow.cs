/*
 * Drives the main camera from LateUpdate once following is enabled. Each frame it first eases the
 * orthographic size toward a target taken from the player's speed, or a fixed hovering size, and
 * then places the camera at the player position plus an offset, clamped by the stage's scroll
 * rules. Other scripts read the target size and position to plan transitions, and move the camera
 * through SetOffset. SetFollowEnabled(true) must come first, because it seeds cameraSize from the
 * camera's current size before any easing runs.
 */
using UnityEngine;


/// <summary>
/// 位置と速度を補間します
/// 補間は立ち止まった時にゆっくり行われ、プレーヤーが移動している間は速度を変更しません
/// </summary>
public class CameraFollow : MonoBehaviour
{
	/// <summary>x軸オフセット</summary>	
	[SerializeField] private float offsetX;

	/// <summary>y軸オフセット</summary>	
	[SerializeField] private float offsetY = 1.97f;

	/// <summary>最大カメラサイズ</summary>
	[SerializeField] private float maxCameraSize = 30;

	/// <summary>改変用：現在のカメラサイズ</summary>
	private float cameraSize;
	
	/// <summary>画面の比率</summary>	
	private float aspect;
	
	/// <summary>プレーヤーのゲームオブジェクト</summary>
	[SerializeField] private GameObject playerObj;
	
	/// <summary>プレーヤーのスクリプト</summary>
	private PlayerCat player;
	
	/// <summary>改変用：ホバリング中のカメラサイズ</summary>
	private float hoveringCameraSize = 25;
	
	/// <summary>カメラサイズ変更を許可しない</summary>
	private bool fixCameraSize;

	/// <summary>カメラの追尾機能がONかどうか</summary>
	private bool followEnabled;
	
	/// <summary>
	/// While set, UpdateCameraSize eases at a 0.05 rate, and the flag clears once the size is
	/// within 1 unit of the target.
	/// </summary>
	private bool firstZoom = false;
	
	/// <summary>
	/// 初期化を行います
	/// </summary>
	void Start () {
		// Width over height, used to turn the vertical half-size into a horizontal half-width when
		// computing screen ratios.
		aspect = (float)Screen.width / (float)Screen.height;
		playerObj = GameObject.FindGameObjectWithTag ("Player");
		player = playerObj.GetComponent<PlayerCat> ();
	}

	/// <summary>
	/// 遅れてフレーム処理
	/// </summary>
	void LateUpdate () {
		if (!followEnabled) { return; }
		
		// カメラサイズをフレーム毎に少しずつ変更する（補間）
		if (!fixCameraSize) {
			UpdateCameraSize();
		}

		// カメラの位置をフレーム毎に少しずつ変更する（補間）
		UpdateCameraPosition();
	}

	/// <summary>
	/// カメラの位置を少しずつ変更します
	/// </summary>
	void UpdateCameraPosition () {
		Vector2 targetPos = this.GetTargetPosition ();
		float x = targetPos.x;
		float y = targetPos.y;
		
		// Under forced scroll, x never drops below the camera's current x plus the scroll speed,
		// so the camera keeps advancing even when the player lags behind.
		if (StageScrollManager.Instance.IsForcedScroll ()) {
			x = Mathf.Max (x, StageScrollManager.Instance.getScrollSpeed () + Camera.main.transform.position.x);
		}
		
		// In endless mode, y is capped so that y + cameraSize stays at or below the frame top, and
		// it is then raised so that y stays at least 0.8 × cameraSize above the frame bottom.
		if (CommonData.Instance.IsEndlessStageMode ()) {
			y = Mathf.Min (y, StageScrollManager.Instance.GetFrameSizeTop () - cameraSize);
			y = Mathf.Max (y, StageScrollManager.Instance.GetFrameSizeBottom () + cameraSize * 0.80f);
		}
		
		Camera.main.transform.position = new Vector3 (x, y, -10.0f);
	}
	
	/// <summary>
	/// 目標のカメラサイズを返す
	/// </summary>
	public float GetTargetCameraSize ()
	{		
		// The size grows only above a speed of 15. At speed 25 it is 13.47 + 10 × 0.6 = 19.47, and
		// in endless mode 15 + 10 × 0.3 = 18.
		float returnCameraSize = 13.47f + Mathf.Max(playerObj.rigidbody2D.velocity.magnitude - 15, 0) * 0.6f;
		if (CommonData.Instance.IsEndlessStageMode ()) {
			returnCameraSize = 15.0f + Mathf.Max(playerObj.rigidbody2D.velocity.magnitude - 15, 0) * 0.3f;
		}
		return returnCameraSize;
	}
	
	/// <summary>
	/// プレイヤーの移動先方向を見るカメラの位置を求める
	/// </summary>
	public Vector2 GetTargetPosition ()
	{
		return new Vector2 (playerObj.transform.position.x + offsetX, playerObj.transform.position.y + offsetY);
	}

	/// <summary>
	/// プレイヤーの位置が、画面上どの比率にあるか返す
	/// 画面左、画面下に行くほど値が0に近づく
	/// </summary>
	public Vector2 GetPlayerPositionScreenRatio ()
	{
		// screenPos is the bottom-left corner of the view: camera centre minus the half-width
		// (size × aspect) and the half-height (size). A player at the camera centre gives (0.5,
		// 0.5).
		Vector2 screenPos = new Vector2 (Camera.main.transform.position.x - cameraSize * aspect, Camera.main.transform.position.y - cameraSize);
		return new Vector2 ((playerObj.transform.position.x - screenPos.x) / (cameraSize * aspect * 2), (playerObj.transform.position.y - screenPos.y) / (cameraSize * 2));
	}
	
	public Vector2 GetOffset () {
		return new Vector2 (offsetX, offsetY);
	}
	
	public void SetOffset (Vector2 offsetPos) {
		offsetX = offsetPos.x;
		offsetY = offsetPos.y;
	}

	/// <summary>
	/// カメラサイズを少し変更する（補間）
	/// </summary>
	void UpdateCameraSize ()
	{
		float targetCameraSize = this.GetTargetCameraSize ();

		if (player.IsHoverEnabled ()) {
			targetCameraSize = hoveringCameraSize;
		}

		float dv = 0;
		float dh = 0.02f;

		if (targetCameraSize > cameraSize && !player.IsHoverEnabled ()) {
			dh = 0.5f;
		}
		
		if (firstZoom) {
			dh = 0.05f;
			if (cameraSize - targetCameraSize < 1) {
				firstZoom = false;
			}
		}

		// Each frame closes a fraction dh of the remaining gap. For example, from 13.47 toward
		// 19.47 with dh 0.5, the next size is 16.47. Zooming out while not hovering uses 0.5,
		// while shrinking or hovering uses 0.02, so the view widens quickly and narrows slowly.
		dv += (targetCameraSize - cameraSize) * dh;
		cameraSize += dv;
		
		// The cap applies only to the displayed size; cameraSize itself can grow past
		// maxCameraSize.
		Camera.main.orthographicSize = Mathf.Min (cameraSize, maxCameraSize);
	}

	/// <summary>
	/// カメラの拡大縮小を禁止する
	/// </summary>
	public void SetFixCameraSize (bool flag)
	{
		this.fixCameraSize = flag;
	}

	/// <summary>
	/// カメラ追尾の有効・無効を切り替える
	/// </summary>
	public void SetFollowEnabled (bool enabled)
	{
		if (enabled) {
			// Seeds the easing from the current size so that following starts without a jump.
			cameraSize = Camera.main.orthographicSize;
		}
		this.followEnabled = enabled;
	}
}
