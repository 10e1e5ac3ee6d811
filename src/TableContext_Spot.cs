/*
 * Serializable spot table: each row ties a RewardSpotName to an integer value.
 */
using System.Collections.Generic;
[System.Serializable]
public class TableContext_Spot
{
    public List<Spot_Node> spot_list = new List<Spot_Node>();

    public class Spot_Node
    {
        public int spot_index;
        public RewardSpotName reward_name;
        public int value;
    }
}
