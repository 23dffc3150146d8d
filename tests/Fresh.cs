using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, a fresh save and the host's scene setups.</summary>
public static class Fresh
{
	public static readonly List<string> Log = new List<string>();

	public static void Start()
	{
		Engine.Reset();
		Log.Clear();
		Engine.Output = Log.Add;
		typeof(CommonData).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Program.RegisterScenes();
	}

	/// <summary>Loads a scene and runs its first frame.</summary>
	public static void Load(string scene)
	{
		Assert.True(Engine.LoadScene(scene));
		Engine.Step();
	}

	/// <summary>Sets a field as the inspector does (private [SerializeField] ones too).</summary>
	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
