using UnityEngine;

/// <summary>
/// Home scene transition object (type only).
/// </summary>
public class TransitionDemo2 : MonoBehaviour {
}
