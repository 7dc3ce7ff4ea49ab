/*
 * Covers scene loading, prefab loading and localization. The Loader test subscribes to
 * SceneManager.sceneLoaded and steps frames until the next scene is reported. The PrefabLoader
 * tests read the prefab path from json and check the copy that ends up under the loader. The
 * localization tests run one Step and then read the text component that the item filled.
 */
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class LoadingTests : EngineTest
	{
		[Fact]
		public void LoaderFillsTheBarAndActivatesTheNextSceneWithItsBackground()
		{
			string loaded = null;
			System.Action<Scene> onLoaded = scene => loaded = scene.name;
			SceneManager.sceneLoaded += onLoaded;
			Player.I.NextScene = "Game_temp";
			var loader = AddInactive<Loader>();
			loader.progresRender = loader.gameObject.AddComponent<Renderer>();
			loader.progress = loader.gameObject.AddComponent<tk2dUIProgressBar>();
			loader.gameObject.SetActive(true);

			// The cap of 1000 frames ends the loop if the scene never loads, so that a failure
			// shows up in the assertions instead of as a hang.
			for (int i = 0; i < 1000 && loaded == null; i++)
			{
				EngineHost.Step();
			}
			// sceneLoaded is a static event that outlives the test, so the handler has to be
			// removed here.
			SceneManager.sceneLoaded -= onLoaded;

			Assert.Equal("Game_temp", loaded);
			Assert.Equal(1f, loader.progress.Value);
			Assert.True(loader.progresRender.enabled);
			Assert.False(loader);
			Assert.NotNull(BackTextureManager.I.BackTexture);
		}

		[Fact]
		public void PrefabLoaderPutsTheCopyUnderItselfAndDestroysItWhenDisabled()
		{
			var loader = AddInactive<PrefabLoader>(@"{ ""m_PathToPrefab"": ""Prefabs/Blank"" }");
			loader.transform.position = new Vector3(5, 6, 0);
			var fired = Record(loader, "m_OnStartLoading", "m_OnEndLoading");

			loader.gameObject.SetActive(true);
			var copy = loader.transform.Cast<Transform>().Single();

			Assert.Equal(new[] { "m_OnStartLoading", "m_OnEndLoading" }, fired);
			Assert.Equal("Blank(Clone)", copy.gameObject.name);
			// The copy sits at the loader's origin even though the loader was moved to (5, 6, 0).
			Assert.Equal(Vector3.zero, copy.localPosition);
			Assert.True(copy.gameObject.activeSelf);

			loader.gameObject.SetActive(false);
			Assert.False(copy.gameObject);
		}

		[Fact]
		public void AsyncPrefabStaysHiddenUntilActivated()
		{
			var loader = AddInactive<PrefabLoader>(@"{ ""m_PathToPrefab"": ""Prefabs/Blank"", ""m_IsAsyncLoad"": true }");
			var fired = Record(loader, "m_OnStartLoading", "m_OnEndLoading");

			loader.gameObject.SetActive(true);
			// One Step after activation, both events have fired, yet the copy is kept inactive
			// until ActivatePrefab is called.
			EngineHost.Step();
			var copy = loader.transform.Cast<Transform>().Single();
			Assert.Equal(2, fired.Count);
			Assert.False(copy.gameObject.activeSelf);

			loader.ActivatePrefab();
			Assert.True(copy.gameObject.activeSelf);
		}

		[Fact]
		public void MissingPrefabFiresOnlyTheStart()
		{
			var loader = AddInactive<PrefabLoader>(@"{ ""m_PathToPrefab"": ""Prefabs/Missing"" }");
			var fired = Record(loader, "m_OnStartLoading", "m_OnEndLoading");

			loader.gameObject.SetActive(true);

			Assert.Equal(new[] { "m_OnStartLoading" }, fired);
			Assert.Empty(loader.transform.Cast<Transform>());
		}

		[Fact]
		public void LocalizationItemFillsATextMeshFromTheTable()
		{
			var mesh = new GameObject("Label").AddComponent<tk2dTextMesh>();
			mesh.gameObject.AddComponent<LocalizationItem>().stringId = "tutorial_chest_tip";

			EngineHost.Step();

			Assert.Equal("Tap the chest to open it", mesh.text);
		}

		[Fact]
		public void LocalizationItemFindsTheTextOnItsObjectAndShowsAnUnknownId()
		{
			var text = new GameObject("Label").AddComponent<Text>();
			text.gameObject.AddComponent<LocalizationItem>().stringId = "no_such_string";

			EngineHost.Step();

			// An id that is not in the table is shown as the id itself.
			Assert.Equal("no_such_string", text.text);
		}
	}
}
