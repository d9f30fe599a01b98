/*
 * Experience needed per level for users and pets, read from their exp config tables, with 0 when a
 * level has no row.
 */
using Logic.LPC;

namespace Logic
{
	public class ExpM
	{
		public static int GetUserExp(int level)
		{
			IRow row = GameConfig_exp.instance.FindByKey("level", level);
			if (row == null)
			{
				return 0;
			}
			return row.Query<int>("exp");
		}

		public static int GetPetExp(int level)
		{
			IRow row = GameConfig_pet_exp.instance.FindByKey("level", level);
			if (row == null)
			{
				return 0;
			}
			return row.Query<int>("exp");
		}
	}
}
