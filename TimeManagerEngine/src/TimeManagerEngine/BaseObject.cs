/*
 * Defines the kinds of level objects and the objects that sit on path points. LDObject and
 * LDLevelTask carry an ObjectType. ObjectsManager builds a Portal or a Cableway for those two
 * kinds and a plain BaseObject for every other kind. The Is... properties only compare the type
 * field, so they give the right answer for subclasses whose type is set after construction.
 */
namespace TimeManagerEngine
{
	public enum ObjectType
	{
		Obj_House01,
		Obj_House02,
		Obj_House03,
		Obj_Mill01,
		Obj_Mill02,
		Obj_Mill03,
		Obj_Sawmill01,
		Obj_Sawmill02,
		Obj_Sawmill03,
		Obj_Quarry01,
		Obj_Quarry02,
		Obj_Quarry03,
		Obj_Mine01,
		Obj_Mine02,
		Obj_Mine03,
		Obj_FiremanHouse01,
		Obj_FiremanHouse02,
		Obj_FiremanHouse03,
		Obj_WizardHouse01,
		Obj_WizardHouse02,
		Obj_WizardHouse03,
		Obj_HumoristHouse01,
		Obj_HumoristHouse02,
		Obj_HumoristHouse03,
		Obj_Obstacle,
		Obj_Resource,
		Obj_Bees,
		Obj_Portal,
		Obj_Cableway,
		Obj_Troll,
	}

	/// <summary>
	/// An object standing on a path point.
	/// </summary>
	public class BaseObject
	{
		public ObjectType type;

		public bool IsObstacle { get { return type == ObjectType.Obj_Obstacle; } }
		public bool IsResource { get { return type == ObjectType.Obj_Resource; } }
		public bool IsObst_Bees { get { return type == ObjectType.Obj_Bees; } }
		public bool IsPortal { get { return type == ObjectType.Obj_Portal; } }
		public bool IsCableway { get { return type == ObjectType.Obj_Cableway; } }
		public bool IsTroll { get { return type == ObjectType.Obj_Troll; } }
	}

	public class Portal : BaseObject
	{
		public bool isActivated;
	}

	public class Cableway : BaseObject
	{
		public bool isRestore;
	}
}
