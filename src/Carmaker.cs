using UnityEngine;
using System.Collections;

public class Carmaker : MonoBehaviour {
    public GameObject CarPrefab;
    public float cycle;  //車生成周期
    public float cyclebuffer;  //ばらつき

	// Use this for initialization
	void Start () {
	  StartCoroutine(Exec());
	}

	/// <summary>
	/// Spawns a car straight away, then waits cycle plus up to cyclebuffer seconds. Example: cycle
	/// 2 and buffer 1 gives 2 to 3 s. The loop runs until the object is disabled or destroyed.
	/// </summary>
	IEnumerator Exec() {
	    //無限ループ
	    while(true) {
	        Generate();

	        //待ち時間に乱数を加算して、車生成周期のばらつきを作る
	        float var = UnityEngine.Random.value;
	        yield return new WaitForSeconds(cycle + cyclebuffer * var);
	        }
	}

	void Generate() {
	    //Carを生成
	    GameObject.Instantiate(CarPrefab, transform.position, transform.rotation);
	}




	// Update is called once per frame
	void Update () {
	
	}
}
