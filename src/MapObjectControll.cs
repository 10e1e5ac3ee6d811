/*
 * The map tool's controller: test mode on/off (MapPlayerData runs while it is on), putting the
 * map's objects (TileAction) back where they were placed, and saving, loading or clearing their
 * placed positions (PlayerPrefs "MapToolData", one "x,y,z" per object in scene order).
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MapObjectControll : MonoSingleton<MapObjectControll>
{
    const string SaveKey = "MapToolData";

    public bool isTest;

    public void TestModeOn()
    {
        isTest = true;
    }

    public void TestModeOff()
    {
        isTest = false;
    }

    public void ResetObject()
    {
        foreach (TileAction tile in FindObjectsOfType<TileAction>())
            tile.transform.localPosition = tile.original_pos;
        MonoSingleton<MapPlayerData>.Instance.ResetSpeed();
    }

    public void SaveAllData()
    {
        List<string> data = new List<string>();
        foreach (TileAction tile in FindObjectsOfType<TileAction>())
            data.Add(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", tile.original_pos.x, tile.original_pos.y, tile.original_pos.z));
        PlayerPrefs.SetString(SaveKey, string.Join(";", data.ToArray()));
        PlayerPrefs.Save();
    }

    public void LoadAllData()
    {
        string[] data = PlayerPrefs.GetString(SaveKey).Split(';');
        TileAction[] tiles = FindObjectsOfType<TileAction>();
        for (int i = 0; i < tiles.Length && i < data.Length; i++)
        {
            string[] xyz = data[i].Split(',');
            if (xyz.Length != 3)
                continue;
            tiles[i].original_pos = new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
            tiles[i].transform.localPosition = tiles[i].original_pos;
        }
    }

    public void ResetAllData()
    {
        PlayerPrefs.DeleteKey(SaveKey);
        ResetObject();
    }
}
