/*
 * Counts its own game time, scaled by AppTimer.gameTimeScale, so a scale of 0 stops it. It tracks
 * every Chest it creates and announces each one through chestCreated_event, so ClearAll can
 * destroy them. Chest calls chestDestoyed when it is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// Drops each of the level's chests on its path point when the game time reaches its time.
	/// </summary>
	public class EnemyManager : wqLocalSingletonBehaviour<EnemyManager>
	{
		public event Action<Chest> chestCreated_event;
		public Action chestDestoyed;

		private List<LDEnemy> enemies = new List<LDEnemy>();
		private List<Chest> chests = new List<Chest>();
		private float gameTime;

		public void LoadData(List<LDEnemy> level_enemies)
		{
			// Appends and does not replace, so ClearAll must run before the next level is loaded
			// or the old entries stay.
			enemies.AddRange(level_enemies);
		}

		public void ClearAll()
		{
			enemies.Clear();
			gameTime = 0;
			foreach (var chest in chests)
			{
				if (chest)
				{
					Destroy(chest.gameObject);
				}
			}
			chests.Clear();
		}

		private void Update()
		{
			gameTime += Time.deltaTime * wqGlobalSingletonBehaviour<AppTimer>.I.gameTimeScale;

			// Walks backwards, so RemoveAt leaves the indexes of the entries not yet visited
			// valid.
			for (int i = enemies.Count - 1; i >= 0; i--)
			{
				// For example, an entry with time 5 at scale 1 fires on the first frame where
				// gameTime has reached 5.
				if (enemies[i].time > gameTime)
				{
					continue;
				}

				PathPoint point = wqLocalSingletonBehaviour<PathGraph>.I.GetPathPointById(enemies[i].point_id);
				// The entry is removed even when its point is unknown, so it is never retried.
				enemies.RemoveAt(i);
				if (point == null)
				{
					continue;
				}

				Chest chest = new GameObject("Chest").AddComponent<Chest>();
				chest.transform.position = point.PointPosition;
				chests.Add(chest);

				if (chestCreated_event != null)
				{
					chestCreated_event(chest);
				}
			}
		}
	}
}
