/*
 * Handles the map tool's buttons: switching test mode, opening the shared ScrollBox for a tool
 * category, and passing save, load and reset on to MapObjectControll. Entering test mode hides the
 * ScrollBox, resets placed objects and sends MapToolTestStart. Leaving it also clears
 * MapPlayerData's totals and sends MapToolTestEnd, which TileAction uses to restore tile
 * positions. TileAction reads isTestMode to decide whether tiles move.
 */
using UnityEngine;

public class MapUI : MonoSingleton<MapUI>
{
    public GameObject TestMode;
    public GameObject ScrollBox;

    public bool isTestMode;

    bool isTile;
    bool isGimmick;
    bool isItem;
    bool isNPC;

    public void Awake()
    {
        // Both panels start hidden, whatever state the scene saved them in.
        TestMode.SetActive(false);
        ScrollBox.SetActive(false);
    }

    public void OnTouchTestMode()
    {
        if (!isTestMode)
        {
            // ScrollBox is hidden here but the tool flags stay set, so the next press of an
            // already open tool closes it rather than reopening the box.
            TestMode.SetActive(true);
            ScrollBox.SetActive(false);
            isTestMode = true;

            MonoSingleton<MapObjectControll>.Instance.TestModeOn();
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
            NJUtil.SendGameEvent(GameEventType.MapToolTestStart);
        }
        else
        {
            TestMode.SetActive(false);
            isTestMode = false;

            MonoSingleton<MapObjectControll>.Instance.TestModeOff();
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
            MonoSingleton<MapPlayerData>.Instance.ResetDistance();
            NJUtil.SendGameEvent(GameEventType.MapToolTestEnd);
        }
    }

    public void OnTouchTile()
    {
        // Each tool keeps its own flag while all four share one ScrollBox, so with two tools open,
        // closing either one hides the box for both. SetToolItem carries the tool type so
        // listeners can fill the box for that category.
        if (!isTile)
        {
            isTile = true;
            ScrollBox.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.SetToolItem, null, ToolType.Tool_Tile);
        }
        else
        {
            isTile = false;
            ScrollBox.SetActive(false);
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
        }
    }
    public void OnTouchGimmick()
    {
        if (!isGimmick)
        {
            isGimmick = true;
            ScrollBox.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.SetToolItem, null, ToolType.Tool_Gimmick);
        }
        else
        {
            isGimmick = false;
            ScrollBox.SetActive(false);
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
        }
    }
    public void OnTouchItem()
    {
        if (!isItem)
        {
            isItem = true;
            ScrollBox.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.SetToolItem, null, ToolType.Tool_Item);
        }
        else
        {
            isItem = false;
            ScrollBox.SetActive(false);
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
        }
    }
    public void OnTouchNPC()
    {
        if (!isNPC)
        {
            isNPC = true;
            ScrollBox.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.SetToolItem, null, ToolType.Tool_NPC);
        }
        else
        {
            isNPC = false;
            ScrollBox.SetActive(false);
            MonoSingleton<MapObjectControll>.Instance.ResetObject();
        }
    }
    public void OnTouchSave()
    {
        MonoSingleton<MapObjectControll>.Instance.SaveAllData();
    }
    public void OnTouchLoad()
    {
        MonoSingleton<MapObjectControll>.Instance.LoadAllData();
    }
    public void OnTouchReset()
    {
        MonoSingleton<MapObjectControll>.Instance.ResetAllData();
    }
}
