/*
 * Tests a two-step chest tutorial in a scene advanced by EngineHost.Step. The constructor builds
 * the camera, the GUI manager with its blocker, the timer panel, the tutorial with its tip and
 * arrow, and the level data, and it records the chest that EnemyManager reports. The tests step
 * the engine until a chest exists. They then check that clicking the tip or the chest itself
 * destroys the chest, shows step 2 and pauses the timer.
 */
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TutorialTests : EngineTest
	{
		readonly ChestTutorial tutorial;
		readonly GameObject step1;
		readonly GameObject step2;
		readonly tk2dUIItem tip;
		Chest chest;

		/// <summary>
		/// The game scene with a two-step chest tutorial; level 1 drops a chest 2 s in.
		/// </summary>
		public TutorialTests()
		{
			new GameObject("Camera").AddComponent<Camera>();
			new GameObject("GameGUIManager").AddComponent<GameGUIManager>().blocker = new GameObject("Blocker");
			new GameObject("TimerPanel").AddComponent<TimerPanel>();

			var tutorialObject = new GameObject("ChestTutorial");
			// The tutorial stays inactive until its steps, tip and arrow are assigned, so its
			// Awake and OnEnable only run once those references exist.
			tutorialObject.SetActive(false);
			step1 = new GameObject("Step1");
			step1.transform.parent = tutorialObject.transform;
			step2 = new GameObject("Step2");
			step2.transform.parent = tutorialObject.transform;
			tutorial = tutorialObject.AddComponent<ChestTutorial>();
			tip = new GameObject("Tip").AddComponent<tk2dUIItem>();
			tip.gameObject.AddComponent<BoxCollider>();
			tip.OnClickUIItem += tutorial.OnTip_Clicked;
			tutorial.tip = tip.transform;
			tutorial.arrow = new GameObject("Arrow").transform;
			tutorial.arrow.parent = tip.transform;
			tutorialObject.SetActive(true);

			new GameObject("LevelDataManager").AddComponent<LevelDataManager>();
			// The chest field stays null until this event fires.
			EnemyManager.I.chestCreated_event += created => chest = created;
		}

		void RunUntilChest()
		{
			// Stops after 500 steps even if no chest appears, and then chest is still null.
			for (int i = 0; i < 500 && chest == null; i++)
			{
				EngineHost.Step();
			}
		}

		[Fact]
		public void ChestTutorialRunsFromLaunchThroughTheTipToTheOpenedChest()
		{
			EngineHost.Step();
			Assert.True(step1.activeSelf);
			Assert.False(TimerPanel.I.PauseTimer);
			Assert.False(GameGUIManager.I.blocker.activeSelf);
			Assert.False(tip.gameObject.activeSelf);

			RunUntilChest();
			Assert.True(GameGUIManager.I.blocker.activeSelf);
			Assert.True(tip.gameObject.activeSelf && tutorial.arrow.gameObject.activeSelf);
			chest.transform.position = new Vector3(10, 10, 0);
			// The arrow is expected at the chest position shifted by (0, 200, 90), so (10, 10, 0)
			// gives (10, 210, 90).
			Assert.Equal(new Vector3(10, 210, 90), tutorial.arrow.position);

			// Puts the mouse on the chest so the simulated tip click lands on it.
			Input.mousePosition = chest.transform.position;
			tip.SimulateClick();
			Assert.False(chest);
			Assert.Same(tip.transform, tutorial.arrow.parent);
			Assert.False(step1.activeSelf);
			Assert.True(step2.activeSelf);
			Assert.True(TimerPanel.I.PauseTimer);
		}

		[Fact]
		public void ChestOpenedWithoutTheTipAlsoMovesToTheNextStep()
		{
			RunUntilChest();

			chest.GetComponent<tk2dUIItem>().SimulateClick();

			Assert.False(chest);
			Assert.True(step2.activeSelf);
			Assert.True(TimerPanel.I.PauseTimer);
		}

		[Fact]
		public void PanelSitsLeftOfTheTimerPanelKeepingItsHeight()
		{
			TimerPanel.I.transform.position = new Vector3(900, 500, 0);
			var panel = AddInactive<PanelTutorialLevel4>();
			panel.transform.position = new Vector3(10, 20, 30);

			panel.gameObject.SetActive(true);

			// The panel moves to x 300 with the timer panel at x 900, and it keeps its own y and
			// z.
			Assert.Equal(new Vector3(300, 20, 30), panel.transform.position);
		}
	}
}
