// Stand-in for the Facebook sign-in service and its SDK's example base: nobody is logged in and the app was opened with no link.
using UnityEngine;

namespace Facebook.MiniJSON
{
	internal static class Json
	{
	}
}

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public interface IAppLinkResult : IResult
	{
	}

	public interface IAccessTokenRefreshResult : IResult
	{
	}

	class Result : IAppLinkResult, IAccessTokenRefreshResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
	}

	public static class Constants
	{
		public static bool IsMobile => Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static class FB
	{
		/// <summary>
		/// The callback runs at once with a fixed result, as in both Mobile methods below. The
		/// Facebook SDK instead asks the platform and calls back later.
		/// </summary>
		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback) => callback(new Result { RawResult = "{\"url\":\"\"}" });

		public static class Mobile
		{
			public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null) => callback?.Invoke(new Result { Error = "No active access token" });

			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null) => callback?.Invoke(new Result { RawResult = "{\"url\":\"\"}" });
		}
	}
}

namespace Facebook.Unity.Example
{
	public abstract class MenuBase : MonoBehaviour
	{
		public string LastResponse { get; private set; }

		protected abstract void GetGui();

		protected bool Button(string label) => GUILayout.Button(label);

		protected void HandleResult(IResult result)
		{
			LastResponse = result.Error ?? result.RawResult;
			Debug.Log(LastResponse);
		}

		void OnGUI()
		{
			GetGui();
		}
	}
}
