/*
 * Sets the platform type and localization from the message, then clears GameConfigPlatform's
 * platform data.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyPlatformInfo : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_platform_info";
		}

		public void Go(LPCValue para)
		{
			LPCMapping map = para.AsMapping;
			OptionM.platformType = OptionM.GetRawPlatformType(map["platform_type"].AsString);
			OptionM.localizeType = map["localize_type"].AsString;
			GameConfigPlatform.ClearPlatformData();
		}
	}
}
