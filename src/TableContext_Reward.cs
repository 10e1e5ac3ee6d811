/*
 * Serializable reward table: each row ties a RewardAdsName to a float value by index.
 */
using System.Collections.Generic;
[System.Serializable]
public class TableContext_Reward
{
    public List<Reward_Node> reward_list = new List<Reward_Node>();

    public class Reward_Node
    {
        public int reward_index;
        public RewardAdsName reward_name;
        public float value;
    }
}
