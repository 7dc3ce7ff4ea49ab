/*
 * Base for step-by-step tutorials where each child object is one step. Launch resets to before the
 * first step, and each Next hides the current step and shows the following one. When a
 * PinchToZoomCamera2DTK exists, Next first zooms the camera out. While a step shows, the UI
 * blocker is on and the TimerPanel is paused; past the last step the blocker goes off.
 */
using System;
using System.Collections.Generic;
using priritor_Kit;
using UnityEngine;
using DG.Tweening;

namespace TimeManagerEngine
{
	public class TutorialImplementation : MonoBehaviour
	{

		protected int curTutorialIndex;
		private List<GameObject> tutorials;

		private PinchToZoomCamera2DTK pinchCamera = null;
		protected TimerPanel m_TimerPanel;
		
		protected virtual void Awake() 
		{
			this.pinchCamera = GameObject.FindObjectOfType<PinchToZoomCamera2DTK> ();

			this.tutorials = new List<GameObject>();
			
			// Captures children in hierarchy order as the step sequence and hides all of them.
			foreach (Transform tutorial in this.transform)
			{
				tutorial.gameObject.SetActive(false);
				this.tutorials.Add(tutorial.gameObject);
			}
		}
		
		void Start()
		{
			// Found in Start, so earlier calls skip the timer through the null checks.
			m_TimerPanel = FindObjectOfType<TimerPanel> ();
		}

		private void OnDisable ()
		{
			if(m_TimerPanel)
				m_TimerPanel.PauseTimer = false;
		}

		public virtual void Launch()
		{
			curTutorialIndex = -1;
			this.Next();
		}

		protected void HideCurrent()
		{
			// An index of -1 means no step is shown yet.
			if(this.curTutorialIndex != -1 && this.curTutorialIndex < this.tutorials.Count)
			{
				this.tutorials[this.curTutorialIndex].SetActive(false);
			}
			if(m_TimerPanel)
				m_TimerPanel.PauseTimer = false;
		}

		protected void Next()
		{
			// Zooms out over 0.27 seconds before advancing, except before the first step.
			if (this.pinchCamera != null && this.curTutorialIndex != -1) 
			{
				pinchCamera.FullZoomOut (0.27f, () => 
				{
					this.NextStep ();
				});
			} 
			else 
			{
				this.NextStep ();
			}
		}

		private void NextStep()
		{
			this.HideCurrent();
			this.curTutorialIndex++;
			
			// An inactive tutorial object, or an index past the last child, ends the sequence.
			if (this.gameObject.activeSelf && this.tutorials.Count > curTutorialIndex)
			{
				wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(true);

				this.tutorials[this.curTutorialIndex].SetActive(true);
				if(m_TimerPanel)
					m_TimerPanel.PauseTimer = true;
			}
			else
			{
				wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(false);
			}
		}
		
		protected void ObjButton_Clicked(tk2dUIItem button)
		{
			// Deactivating the button disables its collider, so the raycast passes it and reaches
			// whatever tk2d items lie under the pointer. Every item hit gets a simulated click.
			button.gameObject.SetActive(false);

			Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);

			foreach (RaycastHit hit in Physics.RaycastAll(ray))
			{
				tk2dUIItem UIItem = hit.transform.GetComponent<tk2dUIItem>();
				if (UIItem != null)
				{
					UIItem.SimulateClick(); 
				}
			}
		}
	}
}
