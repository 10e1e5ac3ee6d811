using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]    //직렬화
public class TableContext_Cloth  : System.Object// node : 한 칸
{
    public List<Cloth_Node> cloth_list = new List<Cloth_Node>();

    public class Cloth_Node
    {
        public int skin_index;

        //획득 조건 : 도시 번호
        public int condition_city;

        //정보
        public SkinAtlasName atlas_name;
        public string icon_name;
        public string skin_name;
    }
}
