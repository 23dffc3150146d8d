using UnityEngine;

public class soundkiller : MonoBehaviour {
	// Use this for initialization
	void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // Also removes the object on its first frame if nothing is playing.
	    if ( !audio.isPlaying )
        {
            Destroy( gameObject );
        }
	}
}
