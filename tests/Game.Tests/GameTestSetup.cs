using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Fabric.Internal.ThirdParty.MiniJSON;
using RenleDex;
using Xunit;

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
		Game.Tests.Start.ResetGameStatics(); // as a new process starts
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

	/// <summary>
	/// The loading part of the game scene: the reader and its level container, the factory with
	/// prefabs of platforms, cheese, traps and portals, and the set's GameResources.
	/// </summary>
	protected static LevelDataReader LevelLoader()
	{
		GameResources resources = new GameObject("resources").AddComponent<GameResources>();
		resources.platformBodyMaskMaterial = new Material((Shader)null);
		resources.lineLight = resources.lineShadow = new Material((Shader)null) { mainTexture = new Texture2D(16, 16) };
		TTGameObjectFactory factory = new GameObject("factory").AddComponent<TTGameObjectFactory>();
		factory.platformPrefab = PlatformPrefab();
		factory.cheesePrefab = EngineHost.CreatePrefab("cheese").AddComponent<Cheese>().gameObject;
		factory.trapPrefab = EngineHost.CreatePrefab("trap").AddComponent<Trap>().gameObject;
		GameObject portal = EngineHost.CreatePrefab("portal");
		portal.AddComponent<SpriteRenderer>();
		Portal p = portal.AddComponent<Portal>();
		p.ttAnimator = portal.AddComponent<TTAnimator>();
		p.redAnimation = p.greenAnimation = p.yellowAnimation = new TTAnimation { frames = new[] { EngineHost.CreateSprite(1, 1) }, frameTime = 0.1f };
		factory.portalPrefab = portal;
		LevelDataReader reader = new GameObject("reader").AddComponent<LevelDataReader>();
		reader.levelContainer = new GameObject("level").AddComponent<LevelContainer>();
		return reader;
	}

	static GameObject PlatformPrefab()
	{
		GameObject p = EngineHost.CreatePrefab("platform");
		p.AddComponent<PlatformObject>();
		PlatformRenderer r = p.AddComponent<PlatformRenderer>();
		r.bevelEmbossParent = Child(p);
		r.renderedParts = Child(p);
		r.platformMainBody = Child(p);
		r.platformMainBody.AddComponent<MeshFilter>();
		r.platformBodyTexture = Child(p).AddComponent<MeshRenderer>();
		r.textureObject = Child(p);
		r.textureObject.AddComponent<SpriteRenderer>().sprite = EngineHost.CreateSprite(8, 8);
		r.renderedImage = Child(p);
		r.renderedImage.AddComponent<MeshFilter>();
		r.renderedImage.AddComponent<MeshRenderer>();
		r.tempCamera = Child(p).AddComponent<Camera>();
		return p;
	}

	static GameObject Child(GameObject parent)
	{
		GameObject child = new GameObject("part");
		child.transform.parent = parent.transform;
		return child;
	}

	protected static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);
	}

	protected static IDictionary JsonDict(string json)
	{
		return (IDictionary)Json.Deserialize(json);
	}
}
