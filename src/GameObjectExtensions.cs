/*
 * Extension methods that search a GameObject's hierarchy, its own Transform included: one returns
 * the first object with an exact name, the other collects every Transform whose name starts with a
 * prefix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameObjectExtensions
{
  // 指定した名前のゲームオブジェクトを子孫から探す
  public static GameObject FindDeep(this GameObject self, string name, bool includeInactive=false) {
    Transform[] childs = self.GetComponentsInChildren<Transform>(includeInactive);
    foreach (Transform child in childs) {
      if (child.name == name) {
        return child.gameObject;
      }
    }
    return null;
  }

  //指定した名前で始まる子孫のゲームオブジェクトのTransformのリストを返す
  public static List<Transform> getIncludeChilrenFilter(this GameObject self, string filterName)
  {
    List<Transform> res = new List<Transform>();
    // Inactive objects are always included here, unlike FindDeep, whose default leaves them out.
    Transform[] childs = self.GetComponentsInChildren<Transform>(true);
    foreach (Transform c in childs)
    {
      if (c.gameObject != null && c.gameObject.name.StartsWith(filterName))
      {
        res.Add(c);
      }
    }
    return res;
  }
}
