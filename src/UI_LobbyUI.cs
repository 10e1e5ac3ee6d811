/*
 * Shows the lobby room's furnishings, one item per category (background, desk, PC, cup, desk
 * object, stand, drawer, book), from the player's stored interior choices. When a mission reward
 * grants an item, it also plays an unlock effect. Awake registers for three game events and hides
 * every effect object. OnEnable reapplies all stored choices through SetUI each time the window is
 * shown. Game events then go through HandleGameEvent into ChangeInterior, the one place that turns
 * items and effects on and off. Each item list is paired by index with its Fx_ list, so both must
 * be filled in the same order in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_LobbyUI : GameEventHandler{
    public GameObject WindowObject;
    string str_Gold;
    string str_Silver;
    string str_Bronze;

    /// <summary>
    /// Item lists are indexed by slot number minus one, so slot 1 is element 0, and a slot number
    /// must not exceed the list's count.
    /// </summary>
    public List<GameObject> BackgroundList = new List<GameObject>();
    public List<GameObject> DeskList = new List<GameObject>();
    /// <summary>
    /// Entries line up with DeskList by index; an unlock turns on the entry with the same index as
    /// the desk being shown.
    /// </summary>
    public List<GameObject> Fx_DeskList = new List<GameObject>();

    public List<GameObject> PcList = new List<GameObject>();
    public List<GameObject> Fx_PcList = new List<GameObject>();


    public List<GameObject> CupList = new List<GameObject>();
    public List<GameObject> Fx_CupList = new List<GameObject>();


    public List<GameObject> DeskObjectList = new List<GameObject>();
    public List<GameObject> Fx_DeskObjectList = new List<GameObject>();


    public List<GameObject> StandList = new List<GameObject>();
    public List<GameObject> Fx_StandList = new List<GameObject>();


    public List<GameObject> DrawerList = new List<GameObject>();
    public List<GameObject> Fx_DrawerList = new List<GameObject>();


    public List<GameObject> BookList = new List<GameObject>();
    public List<GameObject> Fx_BookList = new List<GameObject>();
    /// <summary>
    /// Holds the item that ChangeInterior showed most recently. The optional categories set it to
    /// null when their stored choice is missing, while a slot of 0 for background, desk or PC
    /// leaves it unchanged.
    /// </summary>
    GameObject lastShownItem;

    // Use this for initialization
    void Awake()
    {
        NJUtil.Resize4vs3(this.transform);
        // Paired with UnregisterGameEvent in OnDestroy.
        RegisterGameEvent(GameEventType.Close_UI);
        RegisterGameEvent(GameEventType.Select_InteriorSlot);
        RegisterGameEvent(GameEventType.ClearMission);
        str_Gold = "Bg_Stage_Lobby_Object_Gold";
        str_Silver = "Bg_Stage_Lobby_Object_Silver";
        str_Bronze = "Bg_Stage_Lobby_Object_Bronze";

        // Effects start hidden so that entering the lobby shows no unlock animation; only
        // ChangeInterior with isFirst turns one on.
        foreach (GameObject o in Fx_DeskList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_PcList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_CupList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_DeskObjectList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_StandList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_DrawerList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_BookList)
        {
            o.SetActive(false);
        }
        
    }



    void OnEnable()
    {
        // Runs on every enable, not only the first, so choices stored while the window was hidden
        // are shown when it reappears.
        SetUI();
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {

            case GameEventType.Close_UI:
                break;
            case GameEventType.Select_InteriorSlot:
                {
                    // The payload is read as the interior type followed by the slot number.
                    InteriorType type = ge.ReadEnum<InteriorType>();
                    int slot = ge.ReadInt();
                    // No isFirst here, so a manual selection never plays an unlock effect. For
                    // cup, desk object, stand, drawer and book, the item only appears if stored
                    // data for that type already exists.
                    ChangeInterior(type, slot);
                }
                break;
            case GameEventType.ClearMission:
                {
                    // The reward carries the category in type and the slot number in name. A null
                    // reward leaves the room unchanged.
                    var reward = DataManager.GetData.commonInfo.missionRewardItem;
                    if (reward != null)
                    {
                        // Stored data is updated first so that ChangeInterior's Get_InteriorInfo
                        // check for the optional categories finds the new item instead of null.
                        DataManager.GetData.commonInfo.UpdateInterior(reward.type, reward);
                        // isFirst true plays the matching effect: for example, a reward of type Pc
                        // with name 2 shows PcList[1] and turns on Fx_PcList[1].
                        ChangeInterior(reward.type, reward.name, true);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Shows slot _data of category _type and hides every other item of that category. _data counts
    /// from 1, and 0 or below leaves the whole category hidden.
    /// </summary>
    void ChangeInterior(InteriorType _type, int _data, bool isFirst = false)
    {
        // Every effect in every category is turned off first. After any call at most one unlock
        // effect is visible, and changing any category stops an effect still running.
        foreach (GameObject o in Fx_DeskList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_PcList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_CupList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_DeskObjectList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_StandList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_DrawerList)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in Fx_BookList)
        {
            o.SetActive(false);
        }

        if (_type == InteriorType.Background)
        {
            for (int i = 0; i < BackgroundList.Count; i++)
            {
                BackgroundList[i].SetActive(false);
            }
            // Background, desk and PC show the chosen slot without checking stored data, unlike
            // the categories below.
            if (_data > 0)
            {
                BackgroundList[_data - 1].SetActive(true);
                lastShownItem = BackgroundList[_data - 1];
            }
        }
        else if (_type == InteriorType.Desk)
        {
            for (int i = 0; i < DeskList.Count; i++)
            {
                DeskList[i].SetActive(false);
            }
            if (_data > 0)
            {
                DeskList[_data - 1].SetActive(true);
                lastShownItem = DeskList[_data - 1];

                // Worked case: ChangeInterior(Desk, 3, true) hides every desk, shows DeskList[2]
                // and turns on Fx_DeskList[2].
                if (isFirst == true)
                {
                    Fx_DeskList[_data - 1].SetActive(true);
                }
            }
        }
        else if (_type == InteriorType.Pc)
        {
            for (int i = 0; i < PcList.Count; i++)
            {
                PcList[i].SetActive(false);
            }
            if (_data > 0)
            {
                PcList[_data - 1].SetActive(true);
                lastShownItem = PcList[_data - 1];

                if (isFirst == true)
                {
                    Fx_PcList[_data - 1].SetActive(true);
                }
            }
        }
        else if (_type == InteriorType.Cup)
        {
            for (int i = 0; i < CupList.Count; i++)
            {
                CupList[i].SetActive(false);
            }
            if (_data > 0)
            {
                // Cup and the four categories after it show the item only when stored data for the
                // type exists. Otherwise the slot is hidden again and lastShownItem is cleared, even
                // though _data was positive.
                if (DataManager.GetData.commonInfo.Get_InteriorInfo(_type) != null)
                {
                    CupList[_data - 1].SetActive(true);
                    lastShownItem = CupList[_data - 1];

                    if (isFirst == true)
                    {
                        Fx_CupList[_data - 1].SetActive(true);
                    }
                }
                else
                {
                    CupList[_data - 1].SetActive(false);
                    lastShownItem = null;
                }
            }
        }
        else if (_type == InteriorType.DeskObject)
        {
            for (int i = 0; i < DeskObjectList.Count; i++)
            {
                DeskObjectList[i].SetActive(false);
            }
            if (_data > 0)
            {
                if (DataManager.GetData.commonInfo.Get_InteriorInfo(_type)!= null)
                {
                    DeskObjectList[_data - 1].SetActive(true);
                    lastShownItem = DeskObjectList[_data - 1];

                    if (isFirst == true)
                    {
                        Fx_DeskObjectList[_data - 1].SetActive(true);
                    }
                }
                else
                {
                    DeskObjectList[_data - 1].SetActive(false);
                    lastShownItem = null;
                }
            }
        }
        else if (_type == InteriorType.Stand)
        {
            for (int i = 0; i < StandList.Count; i++)
            {
                StandList[i].SetActive(false);
            }
            if (_data > 0)
            {
                if (DataManager.GetData.commonInfo.Get_InteriorInfo(_type)!= null)
                {
                    StandList[_data - 1].SetActive(true);
                    lastShownItem = StandList[_data - 1];

                    if (isFirst == true)
                    {
                        Fx_StandList[_data - 1].SetActive(true);
                    }
                }
                else
                {
                    StandList[_data - 1].SetActive(false);
                    lastShownItem = null;
                }
            }
        }
        else if (_type == InteriorType.Drawer)
        {
            for (int i = 0; i < DrawerList.Count; i++)
            {
                DrawerList[i].SetActive(false);
            }
            if (_data > 0)
            {
                if (DataManager.GetData.commonInfo.Get_InteriorInfo(_type)!= null)
                {
                    DrawerList[_data - 1].SetActive(true);
                    lastShownItem = DrawerList[_data - 1];

                    if (isFirst == true)
                    {
                        Fx_DrawerList[_data - 1].SetActive(true);
                    }
                }
                else
                {
                    DrawerList[_data - 1].SetActive(false);
                    lastShownItem = null;
                }
            }
        }
        else if (_type == InteriorType.Book)
        {
            for (int i = 0; i < BookList.Count; i++)
            {
                BookList[i].SetActive(false);
            }
            if (_data > 0)
            {
                if (DataManager.GetData.commonInfo.Get_InteriorInfo(_type) != null)
                {
                    BookList[_data - 1].SetActive(true);
                    lastShownItem = BookList[_data - 1];

                    if (isFirst == true)
                    {
                        Fx_BookList[_data - 1].SetActive(true);
                    }
                }
                else
                {
                    BookList[_data - 1].SetActive(false);
                    lastShownItem = null;
                }
            }
        }
    }

    /// <summary>
    /// Applies each stored choice in turn. Each call only changes its own category's items, though
    /// every call also clears all effects.
    /// </summary>
    void SetUI()
    {
        // When no background, desk or PC is stored, that category is not touched, so whatever was
        // active before stays visible.
        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background) != null)
        {
            ChangeInterior(InteriorType.Background, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background).name);
        }

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Desk) != null)
        {
            ChangeInterior(InteriorType.Desk, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Desk).name);
        }

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Pc) != null)
        {
            ChangeInterior(InteriorType.Pc, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Pc).name);
        }

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Cup) != null)
        {
            ChangeInterior(InteriorType.Cup, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Cup).name);
        }
        else
        {
            // An optional category with nothing stored gets slot 0, which hides every item of that
            // category.
            ChangeInterior(InteriorType.Cup, 0);
        }

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.DeskObject) != null)
        {
            ChangeInterior(InteriorType.DeskObject, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.DeskObject).name);
        }
        else
        {
            ChangeInterior(InteriorType.DeskObject, 0);
        }

        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Stand) != null)
        {
            ChangeInterior(InteriorType.Stand, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Stand).name);
        }
        else
        {
            ChangeInterior(InteriorType.Stand, 0);
        }
        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Drawer) != null)
        {
            ChangeInterior(InteriorType.Drawer, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Drawer).name);
        }
        else
        {
            ChangeInterior(InteriorType.Drawer, 0);
        }
        if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Book) != null)
        {
            ChangeInterior(InteriorType.Book, DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Book).name);
        }
        else
        {
            ChangeInterior(InteriorType.Book, 0);
        }
    }
}
