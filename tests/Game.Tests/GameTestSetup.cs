using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Fabric.Internal.ThirdParty.MiniJSON;
using RenleDex;

/// <summary>
/// A fresh engine and save folder for each test, the smallest boot of UIController, a restart of
/// the stand-in, and the pieces the level loading needs.
/// </summary>
public abstract class GameTestSetup : IDisposable
{
	// Five room sets and each event set: three levels, puzzle jumps 8, 9 and 10.
	static readonly string Levels = "{" + string.Join(",", Enumerable.Range(0, 3).Select(i =>
		"\"" + i + "\":{\"levelObjects\":[],\"numJumpsForPuzzleMode\":" + (8 + i) + "}")) + "}";
	protected static readonly string SetsJson = "{" + string.Join(",", Enumerable.Range(0, 5).Select(i =>
		"\"" + i + "\":{\"setIndex\":" + i + ",\"levels\":" + Levels + "}")) + "}";
	protected static readonly string EventJson = "{\"0\":{\"levels\":" + Levels + "}}";

	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTestSetup()
	{
		EngineHost.Reset();
		EngineHost.SetSaveFolder(saveFolder);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Directory.Delete(saveFolder, true);
	}

	/// <summary>
	/// UIController with the managers its Awake and the progress code reach, woken as the first
	/// scene would, then one frame for the Start calls.
	/// </summary>
	protected static UIController Boot()
	{
		TTDataCenter.isInstanceInitialized = false; // static: a new process starts without it
		GameObject root = new GameObject("UIController");
		root.SetActive(false);
		UIController ui = root.AddComponent<UIController>();
		ui.dataCenter = root.AddComponent<TTDataCenter>();
		ui.storeIntegrations = root.AddComponent<StoreIntegrations>();
		ui.analyticsManager = root.AddComponent<AnalyticsManager>();
		ui.remoteConfigManager = root.AddComponent<RemoteConfigManager>();
		ui.achievementManager = root.AddComponent<AchievementManager>();
		root.AddComponent<TTPluginHelper>();
		ui.levelsJson = new TextAsset(SetsJson);
		ui.halloweenLevelsJson = ui.christmasLevelsJson = ui.valentineLevelsJson = ui.summerLevelsJson = new TextAsset(EventJson);
		root.SetActive(true);
		EngineHost.Step();
		return ui;
	}

	/// <summary>
	/// Quit (progress saved), a fresh engine on the same save folder, and a new boot.
	/// </summary>
	protected UIController Restart()
	{
		EngineHost.Quit();
		EngineHost.Reset();
		EngineHost.SetSaveFolder(saveFolder);
		return Boot();
	}

	protected static IDictionary JsonDict(string json)
	{
		return (IDictionary)Json.Deserialize(json);
	}
}
