// Stand-in for WayPointPath (a waypoint path tool): a path of points placed in the scene, found by the
// name of its object.
using System.Collections.Generic;
using UnityEngine;

public class WayPointPath : MonoBehaviour {
	public Vector3[] path = new Vector3[0];

	static readonly Dictionary<string, WayPointPath> paths = new Dictionary<string, WayPointPath>();

	void OnEnable() {
		paths[name] = this;
	}

	// The live path of that name, or null.
	public static WayPointPath Get(string pathName) {
		WayPointPath p;
		return paths.TryGetValue(pathName, out p) && p ? p : null;
	}
}
