using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads from Resources once per path and keeps what it loaded.
/// </summary>
public static class CacheLoader {
	private static Dictionary<string, Object> cache = new Dictionary<string, Object>();

	public static T Load<T>(string path) where T : Object {
		Object asset;
		if (!cache.TryGetValue(path, out asset) || asset == null) {
			asset = Resources.Load<T>(path);
			cache[path] = asset;
		}
		return asset as T;
	}

	public static Sprite LoadSprite(string path) {
		return Load<Sprite>(path);
	}
}
