/*
 * Loads a prefab by Resources path when enabled, either at once or in a coroutine. It instantiates
 * the prefab as a child at local origin and destroys the copy on disable. Start and end
 * UnityEvents bracket each load. An async load leaves the copy inactive until ActivatePrefab is
 * called; a sync load keeps the prefab's own active state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;


namespace TimeManagerEngine
{

	public class PrefabLoader : MonoBehaviour 
	{
		[SerializeField] private string m_PathToPrefab;
		[SerializeField] private bool m_IsAsyncLoad = false;

		[SerializeField, Header ("Callbacks")] private UnityEvent m_OnStartLoading;
		[SerializeField] private UnityEvent m_OnEndLoading;
		
		private UnityEngine.Object m_PrefabInMemory = null;
		private GameObject m_PrefabInstance = null;

		public void ActivatePrefab ()
		{
			// Does nothing before a load has finished or after it failed.
			if (m_PrefabInstance == null)
				return;

			m_PrefabInstance.SetActive (true);
		}
		
		void OnEnable ()
		{
			if (m_IsAsyncLoad)
			{
				StartCoroutine (LoadPrefabAsync ());
			}
			else
			{
				LoadPrefab ();
			}
		}
		
		void OnDisable ()
		{
			UnloadPrefab ();
		}
		
		private void LoadPrefab ()
		{
			// An empty path skips loading and both callbacks.
			if (string.IsNullOrEmpty (m_PathToPrefab))
				return;

			m_OnStartLoading.Invoke ();

			m_PrefabInMemory = Resources.Load (m_PathToPrefab);
			
			// A failed load returns after the start callback, so the end callback never fires.
			if (m_PrefabInMemory == null)
				return;
			
			m_PrefabInstance = Instantiate (m_PrefabInMemory) as GameObject;
			m_PrefabInMemory = null;
			Resources.UnloadAsset (m_PrefabInMemory);
			
			if (m_PrefabInstance == null)
				return;
			
			m_PrefabInstance.transform.SetParent (transform);
			m_PrefabInstance.transform.localPosition = Vector3.zero;

			m_OnEndLoading.Invoke ();
		}

		
		private IEnumerator LoadPrefabAsync ()
		{
			if (string.IsNullOrEmpty (m_PathToPrefab))
				yield break;

			m_OnStartLoading.Invoke ();

			var request = Resources.LoadAsync (m_PathToPrefab);
			
			// Polls once per frame until the request finishes.
			while (!request.isDone)
				yield return null;
			
			m_PrefabInMemory = request.asset;
			
			if (m_PrefabInMemory == null)
				yield break;
			
			m_PrefabInstance = Instantiate (m_PrefabInMemory) as GameObject;
			m_PrefabInMemory = null;
			Resources.UnloadAsset (m_PrefabInMemory);
			
			if (m_PrefabInstance == null)
				yield break;
			
			m_PrefabInstance.transform.SetParent (transform);
			m_PrefabInstance.transform.localPosition = Vector3.zero;
			// Stays hidden here; ActivatePrefab shows it later.
			m_PrefabInstance.SetActive (false);

			m_OnEndLoading.Invoke ();
		}
		
		private void UnloadPrefab ()
		{
			// Destroys the instance and asks Resources to drop assets no longer referenced.
			if (string.IsNullOrEmpty (m_PathToPrefab))
				return;
			
			if (m_PrefabInstance == null) 
				return;
			
			Destroy (m_PrefabInstance);
			Resources.UnloadUnusedAssets ();
		}
		
	}
	
}
