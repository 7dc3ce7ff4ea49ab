/*
 * Drives the Facebook example menus by queuing a button label, running one Step so that OnGUI sees
 * the button as pressed, and reading the menu's LastResponse afterwards.
 */
using Facebook.Unity.Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class FacebookTests : EngineTest
	{
		static string Press(MenuBase menu, string label)
		{
			EngineHost.Press(label);
			EngineHost.Step();
			return menu.LastResponse;
		}

		[Fact]
		public void RefreshAccessTokenBringsTheSignInAnswer()
		{
			var menu = new GameObject("AccessTokenMenu").AddComponent<AccessTokenMenu>();

			Assert.Equal("No active access token", Press(menu, "Refresh Access Token"));
		}

		[Fact]
		public void GetAppLinkBringsTheLink()
		{
			var menu = new GameObject("AppLinks").AddComponent<AppLinks>();

			Assert.Equal("{\"url\":\"\"}", Press(menu, "Get App Link"));
		}

		[Fact]
		public void DeferredAppLinkIsFetchedOnlyOnMobile()
		{
			var menu = new GameObject("AppLinks").AddComponent<AppLinks>();

			// On the default Linux player the deferred link is not fetched and the response stays
			// null; after the platform is switched to Android, the same press gives an answer.
			Assert.Null(Press(menu, "Fetch Deferred App Link"));
			Application.platform = RuntimePlatform.Android;
			Assert.Equal("{\"url\":\"\"}", Press(menu, "Fetch Deferred App Link"));
		}
	}
}
