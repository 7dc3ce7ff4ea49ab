/*
 * Holds the player's level (starting at 1), the name of the next scene and the resources held, all
 * kept across scenes. AddResources adds each amount field by field, so a negative amount subtracts
 * and nothing keeps a total at zero or above.
 */
namespace TimeManagerEngine
{
	public class Player : wqGlobalSingletonBehaviour<Player>
	{
		public int CurrentLevel = 1;
		public string NextScene;
		public ResourcesAmount ResourcesHave = new ResourcesAmount();

		public void AddResources(ResourcesAmount res)
		{
			ResourcesHave.food += res.food;
			ResourcesHave.wood += res.wood;
			ResourcesHave.stone += res.stone;
			ResourcesHave.gem += res.gem;
		}
	}

	public class ResourcesAmount
	{
		public int food;
		public int wood;
		public int stone;
		public int gem;

		public void Clear()
		{
			food = 0;
			wood = 0;
			stone = 0;
			gem = 0;
		}
	}
}
