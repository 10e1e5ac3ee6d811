/*
 * Serializable sound list: each entry has an index, a category, two file names, a roop value and a
 * volume.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]    //직렬화
public class TableContext_Sound  : System.Object// node : 한 칸
{
    public List<Node> sound_list = new List<Node>();

    public class Node
    {
        public int idx;
        public string category;
        public string filename1;
        public string filename2;
        public int roop;
        public float volume;
    }
}
