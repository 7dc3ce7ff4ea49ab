/*
 * Steps a chest tutorial from EnemyManager events: a created chest blocks the UI and shows the
 * arrow and tip, with the arrow parented above the chest. Either the chest's destruction or a tap
 * on the tip advances to the next step.
 */
using UnityEngine;
using DG.Tweening;

namespace TimeManagerEngine
{
    public class ChestTutorial : TutorialImplementation
	{
		public Transform arrow;
        public Transform tip;

        private void OnEnable()
        {
			// Subscribed on enable and removed on disable, so a disabled tutorial ignores chest
			// events.
			wqLocalSingletonBehaviour<EnemyManager>.I.chestCreated_event += this.ChestCreatedHandler;

			wqLocalSingletonBehaviour<EnemyManager>.I.chestDestoyed += this.Next;
        }

        private void OnDisable()
        {
			// Unsubscribes only while the EnemyManager singleton reports itself initialised.
			if (wqLocalSingletonBehaviour<EnemyManager>.Inited) 
			{
				wqLocalSingletonBehaviour<EnemyManager>.I.chestCreated_event -= this.ChestCreatedHandler;
				wqLocalSingletonBehaviour<EnemyManager>.I.chestDestoyed -= this.Next;
			}
        }

		public override void Launch()
		{
			// base.Launch runs the first step at once, because the index is -1 and no zoom-out
			// runs. The lines after it then undo that step's UI blocker and timer pause until a
			// chest appears.
			base.Launch ();
			this.arrow.gameObject.SetActive (false);
			wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(false);
			this.tip.gameObject.SetActive(false);
			if(m_TimerPanel)
				m_TimerPanel.PauseTimer = false;
		}

        public void ChestCreatedHandler(Chest _chest)
        {
            wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(true);
            this.arrow.gameObject.SetActive(true);
            this.tip.gameObject.SetActive(true);
            // Reparenting makes the arrow follow the chest; (0, 200, 90) is in the chest's local
            // space.
            this.arrow.parent = _chest.transform;
            this.arrow.localPosition = new Vector3(0, 200, 90);
        }

        public void OnTip_Clicked(tk2dUIItem btn)
        {
            // Removed first so the chest's later destruction cannot call Next a second time.
            wqLocalSingletonBehaviour<EnemyManager>.I.chestDestoyed -= this.Next;
            this.arrow.parent = this.tip.transform;

            this.ObjButton_Clicked(btn);
			this.Next();
        }
    }
}
