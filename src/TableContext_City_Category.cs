/*
 * Serializable shape of the city category table: each entry has an index, a name, image, atlas and
 * scene art names, and R, G and B colour components as floats.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]    //직렬화
public class TableContext_City_Category  : System.Object// node : 한 칸
{
    public List<City_Category_Node> city_category = new List<City_Category_Node>();

    public class City_Category_Node
    {
        public int index;
        public string name;
        public string image;
        public string atlas;
        public string office;
        public string aisle;
        public string window;
        public string background;

        public float R;
        public float G;
        public float B;
    }
}
