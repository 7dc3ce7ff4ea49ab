/*
 * Loads Player.I.NextScene in the background behind a progress bar that first fills to 0.9 on a
 * timer. It then jumps to 1 and activates the scene once Unity reports 0.9, the most it reaches
 * while activation is held.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using TimeManagerEngine;

namespace TimeManagerEngine
{
	public class Loader : MonoBehaviour
	{
		public Renderer progresRender;
		public tk2dUIProgressBar progress;

		// Start is called before the first frame update
		private IEnumerator Start()
		{
			System.GC.Collect();
			Resources.UnloadUnusedAssets();

			progresRender.enabled = false;

			AsyncOperation async = SceneManager.LoadSceneAsync(Player.I.NextScene);
			async.allowSceneActivation = false;

			// Each step waits 0.001 s normally and 0.045 s for Game_temp: 90 steps take about 4 s.
			float multiplier = 0.1f;
			if ( Player.I.NextScene.Equals( "Game_temp" ) )
			{
				BackTextureManager.I.StartCreatingTexture();
				multiplier = 4.5f;
			}

			while (progress.Value < 0.90f)
			{
				yield return new WaitForSeconds(multiplier * 0.01f);
				progresRender.enabled = true;
				progress.Value += 0.01f;
			}

			while (!async.isDone)
			{
				if (async.progress >= 0.90f)
				{
					progress.Value = 1.0f;
					yield return new WaitForSeconds(0.2f);
					async.allowSceneActivation = true;
				}
				else
				{
					yield return null;
				}
			}
		}
	}
}
