/*
 * Mission table data in three lists: mission rows, item reward rows and coin reward rows, each
 * carrying a difficulty level. The lists start empty, never null, until something fills or
 * replaces them.
 */
using System.Collections.Generic;

public class TableContext_Mission {
    public List<Mission_Node> mission_list = new List<Mission_Node>();
    public List<Reward_Node> reward_list = new List<Reward_Node>();
    public List<RewardMoney_Node> rewardmoney_list = new List<RewardMoney_Node>();

    public class Mission_Node {
        public enum MissionType {
            gameplay,
            combo,
            score,
            highscore,
            deliver,
            city,
            pill,
            getmoney,
            watchads
        }

        /// <summary>
        /// Only idx has an explicit default; the other fields keep their type defaults until
        /// filled.
        /// </summary>
        public int idx = 0;
        public MissionType type;
        public int difficulty;
        public string caption;
        public float v1;
        public int v2;
    }

    public class Reward_Node {
        public int idx;
        public int difficulty;
        public string image;
        public InteriorType type;
        public int name;
        public float bonus_score;
    }

    public class RewardMoney_Node {
        public int idx;
        public int difficulty;
        public int money;
    }
}
