/*
 * Room exit lookup that returns a new empty array whatever roomInfo holds.
 */
using Logic.LPC;

namespace Logic
{
	public class ExitM
	{
		static ExitM()
		{
		}
		
#region exits

		//从roomInfo中获取出口
		public static LPCValue GetRoomExits(LPCValue roomInfo)
		{
			return LPCValueFactory.CreateArray();
		}
#endregion
	}
}
