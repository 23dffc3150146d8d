/*
 * Provides a coroutine that waits a number of real seconds, measured by realtimeSinceStartup,
 * whatever Time.timeScale is set to.
 */
using UnityEngine;
using System.Collections;

//スローなどで利用できなくなるため独自で待ち用のルーチンを作成
public class TimeUtils : MonoBehaviour {

    /// <summary>
    /// 指定時間待つ(ゲームのタイムスケールに依存しない)
    /// </summary>
    /// <param name="time">Time.</param>
    public static IEnumerator WaitForSecondsIgnoreTimeScale( float  time )
    {
        float    targetTime = Time.realtimeSinceStartup + time;

        // Checks once at each frame end; a time of zero or less finishes without yielding.
        while( Time.realtimeSinceStartup < targetTime ) {
            yield return new WaitForEndOfFrame();
        }
    }
}
