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
		DropCommonData();
		Program.RegisterScenes();
	}

	/// <summary>Drops the save-data singleton, so the next Instance reads the saved PlayerPrefs again.</summary>
	public static void DropCommonData()
	{
		typeof(CommonData).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	/// <summary>The game builds its mission series once per run, on the one save it has: points them at this test's save.</summary>
	public static void PointSeriesAtThisSave()
	{
		foreach (MissionSeries series in Wire.Define.missionSeriesList) {
			List<MissionStageData> stages = (List<MissionStageData>)Field(series, "list").GetValue(series);
			for (int i = 0; i < stages.Count; i++) stages[i] = CommonData.Instance.GetVRMissionStageData(stages[i].stageIndex);
			Field(series, "completed").SetValue(series, false);
		}
	}

	static FieldInfo Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}

	/// <summary>Loads a scene and runs its first frame.</summary>
	public static void Load(string scene)
	{
		Assert.True(Engine.LoadScene(scene));
		Engine.Step();
	}
}
