/*
 * Generic base that gives a MonoBehaviour subclass a static Instance found lazily by a scene
 * search and then cached.
 */
using UnityEngine;

// 参照：http://wiki.unity3d.com/index.php/Singleton
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
  private static T instance; //インスタンス

  // 他クラスから参照されるプロパティ
  public static T Instance {
    get {
      // インスタンスがnullか否か調べる
      if( instance == null ) {
        // Returns null if no object of type T exists; the search is repeated on each access until
        // one is found.
        instance = (T) FindObjectOfType( typeof(T) );  //インスタンスとして登録
      }
      return instance;
    }
  }
}
