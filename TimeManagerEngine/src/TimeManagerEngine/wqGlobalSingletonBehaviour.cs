using UnityEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// Like wqLocalSingletonBehaviour, but the instance is kept across scenes.
	/// </summary>
	public class wqGlobalSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static T I
		{
			get
			{
				T instance = wqLocalSingletonBehaviour<T>.I;
				DontDestroyOnLoad(instance.gameObject);
				return instance;
			}
		}
	}
}
