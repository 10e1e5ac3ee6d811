/*
 * Serializable holder for a datatable list of asset files, each with an unsigned version, an asset
 * name and a uri.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]    //직렬화
public class AssetFileListContext  // node : 한 칸
{
    public List<AssetFileInfo> datatable = new List<AssetFileInfo>();

    public class AssetFileInfo
    {
        public uint version;
        public string assetname;
        public string uri;
    }
}
