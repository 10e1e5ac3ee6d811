/*
 * Serializable shape of gauge settings. Gauge rows are keyed by category and tab and hold times
 * and fill values for types 2 to 4. Timing rows give each battery_type a gauge_min to gauge_max
 * range with a timing name.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]    //직렬화
public class TableContext_Gauge  : System.Object// node : 한 칸
{
    public List<Gauge> gauge = new List<Gauge>();
    public List<Timing> timing = new List<Timing>();

    public class Gauge
    {
        public int category;
        public int tab;
        public float time;
        public float type2_time;
        public float type3_time;
        public float type3_fill;
        public float type4_time;
        public float type4_fill;
        public float type4_out;
    }

    public class Timing
    {
        public int battery_type;
        public float gauge_min;
        public float gauge_max;
        public string timing;
    }
}
