/*
 * Serializable shape of the achievement table: a list of entries, each with an index, a group, two
 * count values, the action type it tracks and separate iOS and Android codes. Character passes
 * achievement_list to UpdateData with AchievementType.KILL.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]    //직렬화
public class TableContext_Achievement  : System.Object// node : 한 칸
{
    public List<Achievement_Node> achievement_list = new List<Achievement_Node>();

    public class Achievement_Node
    {
        //기본 정보
        public int idx;
        public GroupType ach_group;
        public int ach_count1;
        public int ach_count2;
        public AchievementType ach_action;
        public string ios_code;
        public string android_code;

        /// <summary>
        /// Marks an entry as belonging to a leaderboard or an achievement.
        /// </summary>
        public enum GroupType
        {
            LEADERBOARD,
            ACHIEVEMENT
        }
    }
}
