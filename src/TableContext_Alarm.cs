/*
 * Serializable alarm table: each row ties an AlarmAdsName to integer life and next times and a
 * value.
 */
using System.Collections.Generic;
[System.Serializable]
public class TableContext_Alarm
{
    public List<Alarm_Node> alarm_list = new List<Alarm_Node>();

    public class Alarm_Node
    {
        public int alarm_index;
        public AlarmAdsName alarm_name;
        public int life_time;
        public int next_time;
        public int value;
    }
}
