using UnityEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// A dropped chest; a click opens it, which takes it off the map.
	/// </summary>
	public class Chest : MonoBehaviour
	{
		private void Awake()
		{
			this.gameObject.AddComponent<BoxCollider>();
			this.gameObject.AddComponent<tk2dUIItem>().OnClickUIItem += this.Open;
		}

		private void Open(tk2dUIItem item)
		{
			Destroy(this.gameObject);
		}

		private void OnDestroy()
		{
			if (wqLocalSingletonBehaviour<EnemyManager>.Inited && wqLocalSingletonBehaviour<EnemyManager>.I.chestDestoyed != null)
			{
				wqLocalSingletonBehaviour<EnemyManager>.I.chestDestoyed();
			}
		}
	}
}
