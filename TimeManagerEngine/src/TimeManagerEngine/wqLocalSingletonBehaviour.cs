using UnityEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// I is the scene's T; when there is none, a new object named after T is made with one.
	/// </summary>
	public class wqLocalSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T I
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
				}
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return instance;
			}
		}

		/// <summary>
		/// True while a T exists; never makes one.
		/// </summary>
		public static bool Inited
		{
			get { return instance != null || FindObjectOfType<T>() != null; }
		}
	}
}
