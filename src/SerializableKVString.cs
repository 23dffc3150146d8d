/*
 * Holds a list of string pairs edited in the scene, which GetTable turns into a dictionary for
 * lookups.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// String key/value pairs set in the scene.
/// </summary>
public class SerializableKVString : MonoBehaviour {
	[Serializable]
	public class KVString {
		public string key;
		public string value;
	}

	[Serializable]
	public class KVStringList {
		public List<KVString> list = new List<KVString>();

		public Dictionary<string, string> GetTable() {
			Dictionary<string, string> table = new Dictionary<string, string>();
			foreach (KVString kv in list) {
				// Dictionary.Add throws on a null or repeated key, so every key in the list must
				// be set and unique.
				table.Add(kv.key, kv.value);
			}
			return table;
		}
	}

	public KVStringList fieldOfList = new KVStringList();
}
