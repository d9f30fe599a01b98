/*
 * Maps a reward source's English name to its display name or icon through GameConfig_rewards_type,
 * returning an empty string when no row matches.
 */
namespace Logic
{
    using UnityEngine;

    public class RewardM
    {
        public static string GetTargetName(string sourceName)
        {
            IRow row = GameConfig_rewards_type.FindByEnName(sourceName);
            if (row == null)
            {
                return string.Empty;
            }
            return row.Query<string>("ch_name");
        }

        public static string GetIconName(string sourceName)
        {
            IRow row = GameConfig_rewards_type.FindByEnName(sourceName);
            if (row == null)
            {
                return string.Empty;
            }
            return row.Query<string>("icon");
        }
    }
}
