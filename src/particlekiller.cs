using UnityEngine;

public class particlekiller : MonoBehaviour {
    public float killtime;
    // Use this for initialization
    void Start() {
        // Killtime is in seconds; 0 removes the object at the end of the frame.
        Destroy(gameObject, killtime);
    }
    
    // Update is called once per frame
    void Update () {
        
   	}
}
