/*
 * Coordinates the camera between an optional preview scroll and player following, exposing
 * CameraFollow to other scripts through a static Instance. StartGame switches to game mode and
 * turns following on. SetCameraPositionBelow animates CameraFollow's offset over several frames in
 * a coroutine. MoveToClearPosition stops following and tweens the camera onto the player. Awake
 * reads the default offset from a CameraFollow on the same object, so that component has to be
 * present.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// カメラの動きを制御するクラス
/// </summary>
public class CameraMotionManager : MonoBehaviour
{
	private enum MOTION_MODE {
		PREVIEW,
		GAME,
	};

	/// <summary>カメラ移動用クラス</summary>
	private CameraScroll cameraScroll;
	
	/// <summary>カメラ移動用クラス</summary>
	private CameraFollow cameraFollow;
	
	/// <summary>スクロールが終了したかどうか</summary>
	private bool scrollDone;
	
	/// <summary>カメラの現在の動きモード</summary>
	private MOTION_MODE motionMode;
	
	/// <summary>デフォルトのオフセットポジション</summary>
	private Vector2 defaultOffset;
	
	/// <summary>現在のオフセットポジション</summary>
	private Vector2 currentOffset;

	private static CameraMotionManager _instance = null;
	public static CameraMotionManager Instance {
		get {
			return _instance;
		}
	}
	
	/// <summary>
	/// 初期化を行います
	/// </summary>
	void Awake ()
	{
		// Only the first instance is stored; later instances still initialise their own fields.
		if( !_instance ) {
			_instance = this;
		}

		Transform scrollObj = base.transform.Find ("CameraScroll");
		this.cameraScroll = scrollObj != null ? scrollObj.GetComponent<CameraScroll> () : null;
		this.cameraFollow = base.GetComponent<CameraFollow>();

		// CameraScrollゲームオブジェクトがなかったら、プレビューは必要ない。
		if (cameraScroll == null) {
			this.motionMode = MOTION_MODE.GAME;
		}
		
		this.defaultOffset = this.cameraFollow.GetOffset();
		this.currentOffset = defaultOffset;
	}

	/// <summary>
	/// プレイヤーの追尾時のカメラサイズを返す
	/// </summary>
	public float GetPlayerFollowCameraSize ()
	{
		return cameraFollow.GetTargetCameraSize ();
	}

	/// <summary>
	/// プレイヤーの追尾時のカメラ中心座標を返す
	/// </summary>
	public Vector2 GetPlayerFollowCameraPosition ()
	{
		return cameraFollow.GetTargetPosition ();
	}

	/// <summary>
	/// カメラスクロールが終わっているかどうか
	/// </summary>
	public bool IsScrollDone ()
	{
		return scrollDone;
	}

	/// <summary>
	/// ゲームを開始
	/// </summary>
	public void StartGame ()
	{
		this.motionMode = MOTION_MODE.GAME;
		this.scrollDone = true;
		cameraFollow.SetFollowEnabled (true);
	}
	
	/// <summary>
	/// カメラ追尾座標を下側に開始接続
	/// </summary>
	/// <param name="enabled">Enabled.</param>
	public void SetCameraPositionBelow (bool enabled)
	{
		if (enabled) {
			StopCoroutine("moveCameraBelow");
			// The target offset is the default offset shifted down by half the current
			// orthographic size; at size 20 that is 10 units lower. Stopping first prevents two
			// running coroutines from both adding steps to currentOffset. Starting by name is what
			// lets StopCoroutine(string) find it.
			StartCoroutine("moveCameraBelow", defaultOffset + (Vector2.up * -Camera.main.orthographicSize * 0.5f));
		} else {
			StopCoroutine("moveCameraBelow");
			StartCoroutine("moveCameraBelow", this.defaultOffset);
		}
	}
	
	/// <summary>
	/// カメラ追尾座標を下側に開始接続
	/// </summary>
	private IEnumerator moveCameraBelow (Vector2 targetOffset)
	{		
		// 全体の処理フレーム数を取ってくる
		int frameCount = Mathf.Max(12, Mathf.FloorToInt (24 / (Time.deltaTime * 60)));
		
		// 一フレームに移動する距離
		Vector2 diff = targetOffset - currentOffset;
		// frameCount is 24 at 60 fps (24 / 1) and 12 at 30 fps. At lower rates, such as 20 fps
		// giving 8, it is held at a minimum of 12. Steps start from the current offset, so a move
		// that is interrupted continues from wherever it stopped.
		Vector2 diffPar = diff / frameCount;
		
		// カウンタ
		for (int i = 0; i < frameCount; i++) {
			currentOffset += diffPar;
			cameraFollow.SetOffset (currentOffset);

			yield return null;
		}
	}
	
	/// <summary>
	/// クリアした座標に移動する
	/// </summary>
	public void MoveToClearPosition ()
	{
		// 初期化
		cameraFollow.SetOffset (new Vector2 (0.0f, 0.0f));

		// The offset was zeroed just before, so this is the player's own position.
		Vector2 clearCameraPos = cameraFollow.GetTargetPosition ();
		// Following is disabled so LateUpdate does not overwrite the tweened position.
		cameraFollow.SetFollowEnabled (false);
		iTween.MoveTo (Camera.main.gameObject, iTween.Hash ("x", clearCameraPos.x, "y", clearCameraPos.y, "time", 0.5f, "easeType", iTween.EaseType.linear));
	}
	
	/// <summary>
	/// プレイヤーの位置が、画面上どの比率にあるか返す
	/// </summary>
	public Vector2 GetPlayerPositionScreenRatio ()
	{
		return cameraFollow.GetPlayerPositionScreenRatio ();
	}
}
