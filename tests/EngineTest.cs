using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The engine is one per process: each test starts on an empty scene on a desktop player.
	/// </summary>
	public abstract class EngineTest
	{
		protected EngineTest()
		{
			EngineHost.Clear();
			Application.platform = RuntimePlatform.LinuxPlayer;
			sellaRen.AdsModule.AdsModuleHelper.sAdsEnabled = true;
			UnityEngine.Purchasing.UnityPurchasing.TestPaymentsAccepted = false;
		}

		/// <summary>
		/// A component on an inactive object, its serialized fields read from json, as a scene holds it before it starts.
		/// </summary>
		protected static T AddInactive<T>(string json = "{}") where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			var component = go.AddComponent<T>();
			JsonUtility.FromJsonOverwrite(json, component);
			return component;
		}

		/// <summary>
		/// The names of the component's serialized UnityEvents, in the order they fire.
		/// </summary>
		protected static List<string> Record(Component component, params string[] events)
		{
			var fired = new List<string>();
			foreach (var name in events)
			{
				var field = component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
				((UnityEvent)field.GetValue(component)).AddListener(() => fired.Add(name));
			}
			return fired;
		}
	}
}
