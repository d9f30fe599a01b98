/*
 * Reads the escort leaderboard into EscortManager. The first three top_info entries fill the
 * numbered name and score slots, and num sets the player's rank.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyEscortInfo : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_ESCORT_INFO";
		}

		public void Go(LPCValue para)
		{
			if( para.AsMapping["top_info"]!= null)
			{
				LPCArray array = para.AsMapping["top_info"].AsArray;
				for( int k = 0;k<array.Count;k++)
				{
					LPCMapping mapping = array[k].AsMapping;
					int score = mapping["score"].AsInt;
					string name = mapping["user_name"].AsString;
					
					// Position k+1 picks the slot. Entries past the third are skipped, and slots
					// beyond a shorter list keep their old values.
					switch(k+1)
					{
					case 1:
						EscortManager.name1 = name;
						// The entry's score is stored in the time field.
						EscortManager.time1 = score;
						break;
					case 2:
						EscortManager.name2 = name;
						EscortManager.time2 = score;
						break;
					case 3:
						EscortManager.name3 = name;
						EscortManager.time3 = score;
						break;
					default:break;
					}
				}
			}
			
			if( para.AsMapping["num"]!= null)
			{
				EscortManager.userRank = para.AsMapping["num"].AsInt;
			}
		}
	}
}
