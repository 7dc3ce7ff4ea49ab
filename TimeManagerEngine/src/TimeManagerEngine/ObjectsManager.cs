using System.Collections.Generic;

namespace TimeManagerEngine
{
	/// <summary>
	/// Puts each level object on its path point, so PathGraph sees the obstacles; an object on an
	/// unknown point is skipped.
	/// </summary>
	public class ObjectsManager : wqLocalSingletonBehaviour<ObjectsManager>
	{
		private List<BaseObject> objects = new List<BaseObject>();

		public void LoadData(List<LDObject> level_objects)
		{
			foreach (var obj in level_objects)
			{
				PathPoint point = wqLocalSingletonBehaviour<PathGraph>.I.GetPathPointById(obj.point_id);
				if (point == null)
				{
					continue;
				}

				BaseObject baseObject;
				switch (obj.type)
				{
				case ObjectType.Obj_Portal:		baseObject = new Portal();		break;
				case ObjectType.Obj_Cableway:	baseObject = new Cableway();	break;
				default:						baseObject = new BaseObject();	break;
				}
				baseObject.type = obj.type;

				point.PointObjects.Add(baseObject);
				objects.Add(baseObject);
			}
		}

		public void ClearAll()
		{
			objects.Clear();
		}
	}
}
