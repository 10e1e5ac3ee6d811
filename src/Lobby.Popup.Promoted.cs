/*
 * Level-up popup. On enable it clears the pending level-up flag in commonInfo, sets
 * UIController.isLevelUp, shows the new position number and the reached city's category building,
 * and plays a sound. Closing clears isLevelUp and deactivates the object as well as sending
 * Close_UI.
 */
using UnityEngine;

public class Lobby_Popup_Promoted : UIMaster {

    public UILabel Label_Title;
    public UILabel Label_Description;
    public UILabel Label_Lv;
    public UILabel Label_OK;
    public UISprite img_Building;

    public override void Awake()
    {
        base.Awake();
        this.transform.Resize4vs3();
    }
    

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.OnClickButton_Close();
        }

    }

    void OnEnable()
    {
        SetUI();
    }

    void OnDisable()
    {

    }

    public void OnClickButton_Close()
    {
        UIController.isLevelUp = false;
        NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.Lobby_Popup_Promoted);
        this.gameObject.SetActive(false);
    }

    void SetUI()
    {
        DataManager.GetData.commonInfo.isLevelUp = false;
        UIController.isLevelUp = true;
        // CurPositionIndex is shown one-based: an index of 2 displays 3 and reads
        // city_table.city[2].
        int curPos = DataManager.GetData.commonInfo.CurPositionIndex + 1;
        Label_Lv.text = curPos.ToString(); 
        Label_Title.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_city_up_title");
        Label_Description.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_city_up_sub");
        Label_OK.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_ok");

        NJUtil.SendGameEvent(GameEventType.PlaySound, "position_up");
 
        int cityIndex = MonoSingleton<TableManager>.Instance.city_table.city[curPos - 1].city_index;
        int CategoryIndex = DataManager.GetData.commonInfo.GetCityTable(cityIndex).category_index;
        // The atlas and sprite names both come from the city_category row whose index matches the
        // city's category_index. The atlas is loaded through SkinController before the sprite name
        // is set on it.
        string atlasname = MonoSingleton<TableManager>.Instance.city_category_table.city_category.Find(item => item.index == CategoryIndex).atlas;
        string spritename = MonoSingleton<TableManager>.Instance.city_category_table.city_category.Find(item => item.index == CategoryIndex).image;

        var atlas = MonoSingleton<SkinController>.Instance.LoadAtlas(atlasname);
        img_Building.GetComponent<UISprite>().atlas = atlas;
        img_Building.GetComponent<UISprite>().spriteName = spritename;

    }
}
