/*
 * Serializable shape of the city table: per-city settings in city and a separate min_score list
 * keyed by min_score_idx with a pillgrade. GetIndexCity gives lookup by city_index, and a city's
 * npc_gold and gold_boost feed the coin reward in Character.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;

[System.Serializable]    //직렬화
public class TableContext_City  : System.Object// node : 한 칸
{
    public List<City_Node> city = new List<City_Node>();
    public Dictionary<int,City_Node> indexCity;
    public List<MinScore> min_score = new List<MinScore>();

    /// <summary>
    /// Builds a new dictionary from city on each call and does not store it in indexCity; a
    /// repeated city_index makes ToDictionary throw ArgumentException.
    /// </summary>
    public Dictionary<int, City_Node> GetIndexCity()
    {
        return city.ToDictionary(c => c.city_index, c => c);
    }

    public class City_Node
    {
        public int index;
        public int city_index;
        public int category_index;
        public string city_name;
        public int city_num;
        public int move_cost;
        public int poo_cost;
        public int numtoton;
        public int max_happypoint;
        public int gauge_upgrade_cost;
        public float get_gold;
        public int office_prefab;
        public int gold_boost;
        public float timing_boost;
        public float npc_gold;
        public float min_score;
        public float score_boost;
        public int battery_type2;
        public int battery_type3;
        public int battery_type4;  
    }
    public class MinScore
    {
        public int min_score_idx;
        public int pillgrade;
        public int min_score;
    }
}
