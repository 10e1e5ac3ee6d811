/*
 * Serializable list of positions, each with an index, a name, a category index, a happypoint
 * value, max_gold, max_time and a mission difficulty.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]    //직렬화
public class TableContext_Position : System.Object // node : 한 칸
{
    public List<Position_Node> position = new List<Position_Node>();

    public class Position_Node
    {
        public int position_index;
        public string popsition_name;
        public int category_index;
        public int happypoint;
        public int max_gold;
        public int max_time;
        public int mission_difficulty;
    }
}
