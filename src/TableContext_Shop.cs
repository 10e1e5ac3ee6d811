/*
 * Serializable list of shop items: a goods name, gold, a type, Android and iOS product ids, a
 * consumable flag and dress and etc skin indexes.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]    //직렬화
public class TableContext_Shop : System.Object// node : 한 칸
{
    public List<InAPP_Node> shop_list = new List<InAPP_Node>();

    public class InAPP_Node
    {
        public int index;
        public string goods_name;
        public int gold;
        public int type;
        public string android_id;
        public string ios_id;
        public bool consumable;
        public int dress_skin;
        public int etc_skin;
    }
}
