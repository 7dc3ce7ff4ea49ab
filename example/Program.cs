// The host's part: builds the Loader and game scenes as the editor would, runs the frames, then drives the in-app store.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TimeManagerEngine;
using Cyvatix.StoreCore;
using Cyvatix.UnityIAPWrapper;

// The sceneLoaded handler sets this, and the first loop below steps frames until it is true.
bool gameLoaded = false;
Chest chest = null;
ChestTutorial tutorial = null;
tk2dUIItem tip = null;

Player.I.NextScene = "Game_temp";
SceneManager.sceneLoaded += scene =>
{
	Console.WriteLine($"Scene {scene.name} loaded; background texture made: {BackTextureManager.I.BackTexture != null}");
	new GameObject("Camera").AddComponent<Camera>();
	new GameObject("LevelDataManager").AddComponent<LevelDataManager>();
	new GameObject("GameGUIManager").AddComponent<GameGUIManager>().blocker = new GameObject("Blocker");
	new GameObject("TimerPanel").AddComponent<TimerPanel>().transform.position = new Vector3(900, 500, 0);

	var tutorialObject = new GameObject("ChestTutorial");
	// The object stays inactive while its steps, tip and arrow are wired up, so the tutorial's
	// Awake and OnEnable run only after activation, when all of them exist.
	tutorialObject.SetActive(false);
	// The steps are the tutorial's children in order. The checks below read the first child as
	// step 1 and the last as step 2.
	new GameObject("Step1").transform.parent = tutorialObject.transform;
	new GameObject("Step2").transform.parent = tutorialObject.transform;
	tutorial = tutorialObject.AddComponent<ChestTutorial>();
	tip = new GameObject("Tip").AddComponent<tk2dUIItem>();
	tip.gameObject.AddComponent<BoxCollider>();
	tip.gameObject.AddComponent<tk2dTextMesh>();
	tip.gameObject.AddComponent<LocalizationItem>().stringId = "tutorial_chest_tip";
	tip.OnClickUIItem += tutorial.OnTip_Clicked;
	tutorial.tip = tip.transform;
	tutorial.arrow = new GameObject("Arrow").transform;
	tutorial.arrow.parent = tip.transform;
	tutorialObject.SetActive(true);

	// Stores the first dropped chest, so the second frame loop can stop and click it.
	wqLocalSingletonBehaviour<EnemyManager>.I.chestCreated_event += created =>
	{
		chest = created;
		Console.WriteLine($"Chest appeared at {created.transform.position}; arrow at {tutorial.arrow.position}");
	};
	gameLoaded = true;
};

var loaderObject = new GameObject("Loader");
// Same pattern: the Loader's renderer and progress bar are set before activation runs its Awake
// and OnEnable.
loaderObject.SetActive(false);
var loader = loaderObject.AddComponent<Loader>();
loader.progresRender = loaderObject.AddComponent<Renderer>();
loader.progress = loaderObject.AddComponent<tk2dUIProgressBar>();
loaderObject.SetActive(true);
while (!gameLoaded)
{
	EngineHost.Step();
}
Console.WriteLine($"Loader progress: {loader.progress.Value} at {Time.time:0.00} s");

EngineHost.Step();
var resources = Player.I.ResourcesHave;
Console.WriteLine($"Level {Player.I.CurrentLevel}: food {resources.food}, wood {resources.wood}, stone {resources.stone}, gem {resources.gem}; house 02 present: {LevelDataManager.I.IsBuildingPresent(ObjectType.Obj_House02)}");
var path = PathGraph.I.CalculatePath(PathGraph.I.GetPathPointById(1), PathGraph.I.GetPathPointById(4));
Console.WriteLine($"Path 1 to 4 around the obstacle: {string.Join(" - ", path.points.Select(p => p.PointID))}, length {path.length}");
Console.WriteLine($"Tutorial step 1 shown: {tutorial.transform.Cast<Transform>().First().gameObject.activeSelf}; timer paused: {TimerPanel.I.PauseTimer}");

// Steps frames until EnemyManager drops a chest and the handler above stores it.
while (chest == null)
{
	EngineHost.Step();
}
// Puts the pointer on the chest before the next frame is stepped.
Input.mousePosition = chest.transform.position;
EngineHost.Step();
Console.WriteLine($"Tip shows: {tip.GetComponent<tk2dTextMesh>().text}; blocker shown: {GameGUIManager.I.blocker.activeSelf}");
// Raises OnClickUIItem on the tip, which calls tutorial.OnTip_Clicked as wired in the scene
// handler.
tip.SimulateClick();
var step2 = tutorial.transform.Cast<Transform>().Last().gameObject;
// !chest uses Unity's object truth test, which turns false only once the object has actually been
// destroyed.
Console.WriteLine($"Tip clicked: chest opened: {!chest}; step 2 shown: {step2.activeSelf}; timer paused: {TimerPanel.I.PauseTimer}");

LevelDataManager.I.NextLevel();
Console.WriteLine($"Next level {Player.I.CurrentLevel}: food {Player.I.ResourcesHave.food}, wood {Player.I.ResourcesHave.wood}; house 03 present: {LevelDataManager.I.IsBuildingPresent(ObjectType.Obj_House03)}");

var settings = ScriptableObject.CreateInstance<UnityIAPSettings>();
// FromJsonOverwrite fills the settings' serialized m_products in place. Price, Title, Description
// and IsBought keep their defaults.
JsonUtility.FromJsonOverwrite(@"{ ""m_products"": [
	{ ""ID"": ""gems_small"", ""StoreId"": ""com.game.gems_small"", ""ProductType"": ""Consumable"" },
	{ ""ID"": ""no_ads"", ""StoreId"": ""com.game.no_ads"", ""ProductType"": ""NonConsumable"" } ] }", settings);
var store = new UnityIAPWrapper(settings);
// All four handlers are attached before Connect, so no result raised during the calls below is
// missed.
store.ConnectResult += (sender, e) => Console.WriteLine($"Store connected: {e.Result} {e.Error}");
store.ProductsResponsed += (sender, e) => Console.WriteLine($"Products: {e.Result}, {string.Join(", ", e.Products.Select(p => $"{p.ID} ({p.StoreId}, {p.ProductType}, bought: {p.IsBought})"))}");
store.Purchased += (sender, e) => Console.WriteLine($"Purchase: {e.Result} {e.Error}");
store.Restored += (sender, e) => Console.WriteLine($"Restore: {e.Result} {e.Error}");
store.Connect();
store.RequestProducts();
store.PurchaseProduct("no_ads");
store.RestorePurchases();
EngineHost.Run(1);
