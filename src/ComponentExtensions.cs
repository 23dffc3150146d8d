/*
 * Extension method that walks a component's whole hierarchy, its own Transform included, and
 * returns the first GameObject whose name matches exactly.
 */
using UnityEngine;

public static class ComponentExtensions
{
  // 指定した名前のゲームオブジェクトを子孫から探す
  public static GameObject FindDeep (this Component self, string name, bool includeInactive=false) {
    Transform[] childs = self.GetComponentsInChildren<Transform>(includeInactive);
    foreach (Transform child in childs) {
      if (child.name == name) {
        return child.gameObject;
      }
    }
    return null;
  }
}
