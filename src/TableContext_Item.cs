using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]    //직렬화
public class TableContext_Item  : System.Object// node : 한 칸
{
    public List<Item_Node> item_list = new List<Item_Node>();

    public class Item_Node
    {
        public int skin_index;

        //장비 종류 : dress = 1, etc = 2
        public int type;

        //빈도
        public int frequency;

        //획득 조건 : 도시 번호, 점수
        public int condition_city;
        public int condition_score;
        public int condition_preskin;

        //정보
        public SkinAtlasName atlas_name;
        public string icon_name;
    }
}
