// Stand-in for iTweenPath (the iTween path editor add-on): a named list of nodes placed in the scene,
// read by iTween's "path" through GetPath.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour {
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>(StringComparer.OrdinalIgnoreCase);

	void OnEnable() {
		paths[pathName] = this;
	}

	// The nodes of the live path of that name, or null.
	public static Vector3[] GetPath(string requestedName) {
		iTweenPath p;
		return paths.TryGetValue(requestedName, out p) && p ? p.nodes.ToArray() : null;
	}
}
