using UnityEngine;

public class bg_loop : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Fades alpha to 0 over 2 seconds and back, repeating.
        iTween.FadeTo(gameObject, iTween.Hash ("a", 0, "time", 2.0f, "looptype", iTween.LoopType.pingPong));
    }
}
