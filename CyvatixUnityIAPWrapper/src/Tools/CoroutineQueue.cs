/*
 * Runs queued coroutines strictly one after another on a hidden runner object that is made on
 * first use. Enqueue starts RunQueue only when no loop is active. RunQueue yields each dequeued
 * routine, so Unity finishes that routine before it takes the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cyvatix.Tools
{
	//Выполняет корутины по очереди, одну за другой.
	public class CoroutineQueue
	{
		private class Runner : MonoBehaviour
		{
		}

		private Queue<IEnumerator> m_routines = new Queue<IEnumerator>();
		private Runner m_runner;
		private bool m_isRunning;

		public void Enqueue(IEnumerator routine)
		{
			m_routines.Enqueue(routine);
			// The active loop will reach the new routine, so no second loop is started.
			if (m_isRunning)
			{
				return;
			}

			//Скрытый объект-исполнитель, который переживает смену сцен.
			if (m_runner == null)
			{
				GameObject runnerObject = new GameObject("CoroutineQueueRunner");
				Object.DontDestroyOnLoad(runnerObject);
				m_runner = runnerObject.AddComponent<Runner>();
			}
			m_runner.StartCoroutine(RunQueue());
		}

		private IEnumerator RunQueue()
		{
			m_isRunning = true;
			while (m_routines.Count > 0)
			{
				yield return m_routines.Dequeue();
			}
			m_isRunning = false;
		}
	}
}
