/*
 * Serializable list of drone entries, each with an index, an ad name, life_time, next_time and a
 * value.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]    //직렬화
public class TableContext_Drone  : System.Object// node : 한 칸
{
    public List<Drone_Node> drone_list = new List<Drone_Node>();

    public class Drone_Node
    {
        public int drone_index;
        public DroneAdsName ads_name;
        public int life_time;
        public int next_time;
        public int value;
    }
}
