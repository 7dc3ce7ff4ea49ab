using UnityEngine;

namespace TimeManagerEngine
{
	public class BackTextureManager : wqGlobalSingletonBehaviour<BackTextureManager>
	{
		public Texture2D BackTexture { get; private set; }

		/// <summary>
		/// The game scene's background; the art is drawn by the renderer, so this is a blank texture.
		/// </summary>
		public void StartCreatingTexture()
		{
			BackTexture = new Texture2D(2048, 2048);
		}
	}
}
