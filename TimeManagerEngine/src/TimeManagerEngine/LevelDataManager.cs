/*
 * Loads the current level from a JSON text file and hands its sections to the scene's managers.
 * Start freezes game time, reads the file (through WWW on Android and iOS, directly elsewhere),
 * clears the previous level and calls LoadLevel. LoadLevel deserializes the LDLevel, seeds player
 * resources, feeds tasks, path graph, objects, enemies and boosts, then signals level start.
 * PrevLevel, NextLevel and RestartLevel change or keep Player.I.CurrentLevel and rerun that
 * sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.IO;

namespace TimeManagerEngine
{
	public class LevelDataManager : wqLocalSingletonBehaviour<LevelDataManager>
	{
		LDLevel levelData = new LDLevel();

		private IEnumerator Start()
		{
			// Game time is frozen while the level loads; nothing in this class sets it back.
			wqGlobalSingletonBehaviour<AppTimer>.I.gameTimeScale = 0;

			string filePath = string.Empty;
			string json = string.Empty;

			// D2 pads the number to two digits: level 7 reads Levels/level_07.txt and level 12
			// reads level_12.txt.
			filePath = System.IO.Path.Combine(Application.streamingAssetsPath, "Levels/level_" + Player.I.CurrentLevel.ToString("D2") + ".txt");
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if( !filePath.Contains( "://" ) )
				{
					filePath = "file://" + filePath;
				}

				var www = new WWW(filePath);
				yield return www;

				json = www.text;
			}
			else
			{
				// Editor and desktop read synchronously; a missing file throws here and LoadLevel
				// is never reached.
				json = File.ReadAllText(filePath);
			}

			ClearLevel();
			levelData.Clear();

			LoadLevel(json);
		}

		public void PrevLevel()
		{
			Player.I.CurrentLevel--;
			RestartLevel();
		}

		public void NextLevel()
		{
			Player.I.CurrentLevel++;
			RestartLevel();
		}

		/// <summary>
		/// Clears the schedule's task list and reads the current level's file again.
		/// </summary>
		public void RestartLevel()
		{
			wqLocalSingletonBehaviour<ScheduleHelper>.I.ClearTaskList();
			// Reruns the whole Start coroutine, so the level number at that moment picks the file.
			StartCoroutine(Start());
		}

		public void LoadLevel(string json)
		{
			ClearLevel();

			levelData.Clear();
			levelData = JsonConvert.DeserializeObject<LDLevel>(json);

			// Runs after ClearLevel has emptied Player.I.ResourcesHave, so the starting food,
			// wood, stone and gem are added to an empty stock.
			InitStartParameters();

			wqLocalSingletonBehaviour<TaskManager>.I.LoadData(levelData.start_condition, levelData.end_condition, levelData.level_tasks);
			wqLocalSingletonBehaviour<PathGraph>.I.LoadData(levelData.path_points, levelData.path_joints);
			wqLocalSingletonBehaviour<ObjectsManager>.I.LoadData(levelData.objects);
			wqLocalSingletonBehaviour<EnemyManager>.I.LoadData(levelData.enemies);
			wqLocalSingletonBehaviour<BoostsManager>.I.LoadData(levelData.start_condition.availableBoosts);

			// Called last so every manager already holds the new level's data.
			wqLocalSingletonBehaviour<GameLogicManager>.I.OnLevelStart();
		}

		private void ClearLevel()
		{
			Player.I.ResourcesHave.Clear();
			wqLocalSingletonBehaviour<TaskManager>.I.ClearAll();
			wqLocalSingletonBehaviour<PathGraph>.I.ClearAll();
			wqLocalSingletonBehaviour<ObjectsManager>.I.ClearAll();
			wqLocalSingletonBehaviour<EnemyManager>.I.ClearAll();
		}

		private void InitStartParameters()
		{
			ResourcesAmount res = new ResourcesAmount();
			res.food = levelData.start_condition.food;
			res.wood = levelData.start_condition.wood;
			res.stone = levelData.start_condition.stone;
			res.gem = levelData.start_condition.gem;

			Player.I.AddResources(res);
		}

		/// <summary>
		/// Tier N of a building counts as present when the level's starting count for that kind is
		/// at least N: mill01 = 2 gives true for Obj_Mill01 and Obj_Mill02, false for Obj_Mill03.
		/// Fireman, wizard and humorist houses read barracks01, magichouse01 and humoristhouse01;
		/// any other type is false.
		/// </summary>
		public bool IsBuildingPresent(ObjectType objType)
		{
			switch (objType)
			{
			case ObjectType.Obj_House01:			return (levelData.start_condition.house01		 >= 1);
			case ObjectType.Obj_House02:			return (levelData.start_condition.house01		 >= 2);
			case ObjectType.Obj_House03:			return (levelData.start_condition.house01		 >= 3);

			case ObjectType.Obj_Mill01:				return (levelData.start_condition.mill01		 >= 1);
			case ObjectType.Obj_Mill02:				return (levelData.start_condition.mill01		 >= 2);
			case ObjectType.Obj_Mill03:				return (levelData.start_condition.mill01		 >= 3);

			case ObjectType.Obj_Sawmill01:			return (levelData.start_condition.sawmill01		 >= 1);
			case ObjectType.Obj_Sawmill02:			return (levelData.start_condition.sawmill01		 >= 2);
			case ObjectType.Obj_Sawmill03:			return (levelData.start_condition.sawmill01		 >= 3);

			case ObjectType.Obj_Quarry01:			return (levelData.start_condition.quarry01		 >= 1);
			case ObjectType.Obj_Quarry02:			return (levelData.start_condition.quarry01		 >= 2);
			case ObjectType.Obj_Quarry03:			return (levelData.start_condition.quarry01		 >= 3);

			case ObjectType.Obj_Mine01:				return (levelData.start_condition.mine01		 >= 1);
			case ObjectType.Obj_Mine02:				return (levelData.start_condition.mine01		 >= 2);
			case ObjectType.Obj_Mine03:				return (levelData.start_condition.mine01		 >= 3);

			case ObjectType.Obj_FiremanHouse01:		return (levelData.start_condition.barracks01	 >= 1);
			case ObjectType.Obj_FiremanHouse02:		return (levelData.start_condition.barracks01	 >= 2);
			case ObjectType.Obj_FiremanHouse03:		return (levelData.start_condition.barracks01	 >= 3);

			case ObjectType.Obj_WizardHouse01:		return (levelData.start_condition.magichouse01	 >= 1);
			case ObjectType.Obj_WizardHouse02:		return (levelData.start_condition.magichouse01	 >= 2);
			case ObjectType.Obj_WizardHouse03:		return (levelData.start_condition.magichouse01	 >= 3);

			case ObjectType.Obj_HumoristHouse01:	return (levelData.start_condition.humoristhouse01 >= 1);
			case ObjectType.Obj_HumoristHouse02:	return (levelData.start_condition.humoristhouse01 >= 2);
			case ObjectType.Obj_HumoristHouse03:	return (levelData.start_condition.humoristhouse01 >= 3);

			default:								return false;
			}
		}
	}

	/// <summary>
	/// One action's cost in resources, staff and time, as read from JSON; the property names match
	/// the file's keys.
	/// </summary>
	public class ODActionResources
	{
		public   string name  {get; set;}
		public   int    type {get; set;}
		public   int    food {get; set;}
		public   int    wood {get; set;}
		public   int   stone {get; set;}
		public   int     gem {get; set;}
		public   int  worker {get; set;}
		public   int fireman {get; set;}
		public   int  wizard {get; set;}
		public   int humorist {get; set;}
		public   int    time {get; set;}
	}

	public class ODActionResourcesData
	{
		public List<ODActionResources> actions_resources { get; set; }
	}
}
