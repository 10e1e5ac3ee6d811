/*
 * Keeps the game's data tables for the whole session: Init pulls each table's JSON text from the
 * asset bundle, deserializes it with Json.NET into the matching table field, and then builds
 * captionDict from the caption table. Init does nothing until GameManager reports the asset bundle
 * ready, and does nothing again once the city table has entries. Lookups read the shared
 * dictionaries: GetCaption picks the text for the current caption language, and the GetConstraints
 * overloads read constraintsDict, which SetConstraints fills from the data table, so both need
 * their tables loaded first.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Other classes reach it through MonoSingleton's Instance, as TutorialManager does when it asks
/// for captions.
/// </summary>
public class TableManager : MonoSingleton<TableManager>
{
    // Table 의 데이터는 딱 하나 있는게 원칙 인데, 구조가 쉽게 짤라지지 않아서 복수으로 둔 상태이다.
    public TableContext_Sound sound_table;
    /// <summary>
    /// Loaded by Init from the DT_Timing asset.
    /// </summary>
    public TableContext_Gauge gauge_table;
    /// <summary>
    /// Loaded from the DT_NB_Datas asset; its constraint list is the source for constraintsDict.
    /// </summary>
    public TableContext_Data data_table;
    public TableContext_Caption caption_table;
    public TableContext_City city_table;
    public TableContext_Position position_table;
    public TableContext_City_Category city_category_table;
    public TableContext_Achievement achievement_table;
    public TableContext_Games games_table;
    public TableContext_Item item_table;
    public TableContext_Cloth cloth_table;
    /// <summary>
    /// Loaded from the DT_Shop asset.
    /// </summary>
    public TableContext_Shop Inapp_table;
    /// <summary>
    /// The drone, alarm, reward and spot tables come from the matching DT_Ads_ assets.
    /// </summary>
    public TableContext_Drone drone_table;
    public TableContext_Alarm alarm_table;
    public TableContext_Reward reward_table;
    public TableContext_Spot spot_table;
    public TableContext_Mission mission_table;

    /// <summary>
    /// Maps constraint_name to its row from the data table's constraint list; only the first row
    /// with a given name is kept.
    /// </summary>
    public Dictionary<string, TableContext_Data.Constraint_Node> constraintsDict = new Dictionary<string, TableContext_Data.Constraint_Node>();
    /// <summary>
    /// One CaptionData per supported language, each mapping caption_id to the text in that
    /// language; filled by SetCaption.
    /// </summary>
    public Dictionary<SystemLanguage, CaptionData> captionDict = new Dictionary<SystemLanguage, CaptionData>();

    void Awake()
    {
        // Keeps the manager's object through scene loads, so the loaded tables stay available
        // after the scene changes.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Loads every table in one pass; the city count check makes any call after a successful load
    /// return at once.
    /// </summary>
    public void Init()
    {
        if (city_table.city.Count != 0)
            return;

        // With the bundle not ready, nothing is loaded and captionDict stays empty, so GetCaption
        // cannot serve text until a later call to Init succeeds.
        if (GameManager.Instance.IsAssetBundleInit)
        {
            TextAsset tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_City_xlsx);
            string jsonTable = tableData.text;
            city_table = JsonConvert.DeserializeObject<TableContext_City>(jsonTable);
            // indexCity is recomputed from the freshly loaded table, since deserializing replaced
            // the whole city_table object.
            city_table.indexCity = city_table.GetIndexCity();

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Position_xlsx);
            jsonTable = tableData.text;
            position_table = JsonConvert.DeserializeObject<TableContext_Position>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_City_Category_xlsx);
            jsonTable = tableData.text;
            city_category_table = JsonConvert.DeserializeObject<TableContext_City_Category>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Caption_xlsx);
            jsonTable = tableData.text;
            caption_table = JsonConvert.DeserializeObject<TableContext_Caption>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Achievement_xlsx);
            jsonTable = tableData.text;
            achievement_table = JsonConvert.DeserializeObject<TableContext_Achievement>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Games_xlsx);
            jsonTable = tableData.text;
            games_table = JsonConvert.DeserializeObject<TableContext_Games>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Item_xlsx);
            jsonTable = tableData.text;
            item_table = JsonConvert.DeserializeObject<TableContext_Item>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Cloth_xlsx);
            jsonTable = tableData.text;
            cloth_table = JsonConvert.DeserializeObject<TableContext_Cloth>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Shop_xlsx);
            jsonTable = tableData.text;
            Inapp_table = JsonConvert.DeserializeObject<TableContext_Shop>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Sound_xlsx);
            jsonTable = tableData.text;
            sound_table = JsonConvert.DeserializeObject<TableContext_Sound>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Timing_xlsx);
            jsonTable = tableData.text;
            gauge_table = JsonConvert.DeserializeObject<TableContext_Gauge>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Ads_Drone_xlsx);
            jsonTable = tableData.text;
            drone_table = JsonConvert.DeserializeObject<TableContext_Drone>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Ads_Alarm_xlsx);
            jsonTable = tableData.text;
            alarm_table = JsonConvert.DeserializeObject<TableContext_Alarm>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Ads_Reward_xlsx);
            jsonTable = tableData.text;
            reward_table = JsonConvert.DeserializeObject<TableContext_Reward>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Ads_Spot_xlsx);
            jsonTable = tableData.text;
            spot_table = JsonConvert.DeserializeObject<TableContext_Spot>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Mission_xlsx);
            jsonTable = tableData.text;
            mission_table = JsonConvert.DeserializeObject<TableContext_Mission>(jsonTable);

            tableData = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_NB_Datas_xlsx);
            jsonTable = tableData.text;
            // The data table is loaded last, after all the tables above.
            data_table = JsonConvert.DeserializeObject<TableContext_Data>(jsonTable);

            // Captions are built only after caption_table has been loaded, since SetCaption reads
            // its caption_list directly.
            SetCaption();
        }
    }

    /// <summary>
    /// Copies each constraint row into constraintsDict by constraint_name. A null or empty list
    /// leaves the dictionary as it is. Rows whose name is already a key are skipped, so a repeated
    /// call adds nothing new and, with duplicate names, the earlier row wins.
    /// </summary>
    void SetConstraints()
    {
        if(data_table.constraint_list == null || data_table.constraint_list.Count == 0)
        {
            return;
        }
        for (int i = 0; i < data_table.constraint_list.Count; ++i)
        {
            if (!constraintsDict.ContainsKey(data_table.constraint_list[i].constraint_name))
            {
                constraintsDict.Add(data_table.constraint_list[i].constraint_name, data_table.constraint_list[i]);
            }
        }
    }

    /// <summary>
    /// Returns the sound table's own list rather than a copy, so a caller's changes to it change
    /// the table; null when no sound table is set.
    /// </summary>
    public List<TableContext_Sound.Node> GetAllSoundData()
    {
        if (sound_table != null)
        {
            return sound_table.sound_list;
        }
        return null;
    }

    /// <summary>
    /// Writes the constraint's integer into result. A missing name, or a row whose value_type is
    /// not TYPE_INT, gives defaultValue. For a TYPE_INT row int.TryParse decides: const_value "12"
    /// gives 12, while text that does not parse sets result to 0, not defaultValue, because
    /// TryParse always writes its out argument.
    /// </summary>
    public void GetConstraints(string _name, ref int result, int defaultValue = 0)
    {
        if (constraintsDict.ContainsKey(_name))
        {
            if(constraintsDict[_name].value_type == TableContext_Data.Constraint_Node.ValueType.TYPE_INT)
            {
                int.TryParse(constraintsDict[_name].const_value    , out result);
            }
            else
            {
                result = defaultValue;
                return;
            }
        }
        else
        {
            result = defaultValue ;
        }
    }
    /// <summary>
    /// Same rules as the integer overload, for TYPE_FLOAT rows: float.TryParse reads const_value in
    /// the current culture's number format, and an unparsable value leaves result at 0.
    /// </summary>
    public void GetConstraints(string _name, ref float result, float defaultValue = 0)
    {
        if (constraintsDict.ContainsKey(_name))
        {
            if (constraintsDict[_name].value_type == TableContext_Data.Constraint_Node.ValueType.TYPE_FLOAT)
            {
                float.TryParse(constraintsDict[_name].const_value, out result);
            }
            else
            {
                result = defaultValue;
                return;
            }
        }
        else
        {
            result = defaultValue;
        }
    }
    /// <summary>
    /// For a TYPE_STRING row result gets const_value unchanged; a missing name or another type
    /// gives defaultValue, an empty string unless one is passed.
    /// </summary>
    public void GetConstraints(string _name, ref string result, string defaultValue = "")
    {
        if (constraintsDict.ContainsKey(_name))
        {
            if (constraintsDict[_name].value_type == TableContext_Data.Constraint_Node.ValueType.TYPE_STRING)
            {
                result = constraintsDict[_name].const_value;
            }
            else
            {
                result = defaultValue;
                return;
            }
        }
        else
        {
            result = defaultValue;
        }
    }


    /// <summary>
    /// Holds one language's captions, keyed by caption_id.
    /// </summary>
    public class CaptionData
    {
        public Dictionary<string, string> dict = new Dictionary<string, string>();
        
    }

    /// <summary>
    /// Builds captionDict from caption_list in twelve passes, one per language, each taking that
    /// language's column of every row. Existing entries are never replaced: a caption_id already
    /// present keeps its first text, so with rows "a"/"Hi" and "a"/"Hello" the English entry for
    /// "a" stays "Hi", and a repeated call adds only new ids. These twelve languages are the only
    /// ones GetCaption can serve.
    /// </summary>
    void SetCaption()
    {
        for(int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            // Each language's CaptionData is created on first use inside its pass, so a language
            // gets a dictionary only if caption_list has at least one row.
            SystemLanguage language = SystemLanguage.English;
            if(!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].english);
            }
        }
        for (int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            SystemLanguage language = SystemLanguage.Korean;
            if (!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].korean);
            }
        }
        for (int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            SystemLanguage language = SystemLanguage.Portuguese;
            if (!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].portuguese);
            }
        }
        for (int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            SystemLanguage language = SystemLanguage.Spanish;
            if (!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].spanish);
            }
        }
        for (int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            SystemLanguage language = SystemLanguage.German;
            if (!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].german);
            }
        }
        for (int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            SystemLanguage language = SystemLanguage.French;
            if (!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].french);
            }
        }
        for (int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            SystemLanguage language = SystemLanguage.Russian;
            if (!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].russian);
            }
        }
        for (int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            SystemLanguage language = SystemLanguage.ChineseSimplified;
            if (!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].ch_simplified);
            }
        }
        for (int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            SystemLanguage language = SystemLanguage.ChineseTraditional;
            if (!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].ch_traditional);
            }
        }
        for (int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            SystemLanguage language = SystemLanguage.Indonesian;
            if (!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].indonesian);
            }
        }
        for (int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            SystemLanguage language = SystemLanguage.Vietnamese;
            if (!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].vietnamese);
            }
        }
        for (int i = 0; i < caption_table.caption_list.Count; ++i)
        {
            SystemLanguage language = SystemLanguage.Thai;
            if (!captionDict.ContainsKey(language))
            {
                CaptionData captionData = new CaptionData();
                captionDict.Add(language, captionData);
            }
            if (!captionDict[language].dict.ContainsKey(caption_table.caption_list[i].caption_id))
            {
                captionDict[language].dict.Add(caption_table.caption_list[i].caption_id, caption_table.caption_list[i].thai);
            }
        }
    }

    /// <summary>
    /// Returns the caption for id in the language NJUtil.GetCaptionLanguage picks, or id itself
    /// when that language has no entry, so a missing caption shows its key. The language must be
    /// one of the twelve SetCaption adds, with captions loaded; otherwise the dictionary indexer
    /// throws KeyNotFoundException.
    /// </summary>
    public string GetCaption(string id)
    {
        SystemLanguage language = NJUtil.GetCaptionLanguage();
        if (captionDict[language].dict.ContainsKey(id))
        {
            return captionDict[language].dict[id];
        }
        return id;
    }

    /// <summary>
    /// Returns the data table exactly as Init last set it.
    /// </summary>
    public TableContext_Data GetData()
    {
        return data_table;
    }
    
}
