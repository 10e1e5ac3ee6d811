/*
 * Serializable list of games, each with a name, an image and separate Android and iOS entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]    //직렬화
public class TableContext_Games  : System.Object// node : 한 칸
{
    public List<Games_Node> games = new List<Games_Node>();

    public class Games_Node
    {
        public string name;
        public string image;
        public string aos_address;
        public string ios_address;
    }
}
