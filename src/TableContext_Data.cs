/*
 * Main game data tables: constraints, quests, boosts, currency packs, gacha entries and
 * characters, each held as a list that starts empty, plus a TableContext_City object created up
 * front so it is not null. Every row type is a nested class of public fields with no logic, so
 * whatever loads the tables fills them field by field. Row types for in-app items, achievements,
 * city categories, NPCs, poo gauges, games and item skins are also declared here, though this
 * class holds no list of them.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class TableContext_Data
{
    public List<Constraint_Node> constraint_list = new List<Constraint_Node>();
    public List<Quest_Node> quest_list = new List<Quest_Node>();
    public List<Boost_Node> boost_list = new List<Boost_Node>();
    public List<Currency_Node> currency_list = new List<Currency_Node>();
    public List<Gacha_Node> gacha_list = new List<Gacha_Node>();

    public List<Character_Node> character_list = new List<Character_Node>();

    public TableContext_City city = new TableContext_City();

    public class Constraint_Node
    {
        public enum ValueType
        {
            TYPE_INT,
            TYPE_FLOAT,
            TYPE_STRING
        }

        /// <summary>
        /// const_value is always kept as text; value_type records whether it is meant to be read as
        /// an int, a float or a string.
        /// </summary>
        public string constraint_name;
        public ValueType value_type;
        public string const_value;
    }

    public class Character_Node
    {
        public enum CharacterPurchaseType
        {
            FREE,
            COIN,
            INAPP,
            ADS,
            GACHA
        }

        public int idx;
        public string char_caption;
        public AtlasName char_atlas_name;
        public string char_image_type;
        public CharacterPurchaseType char_type;
        public int char_price;
        public string url_link;
        public bool quest_open;
        public string quest_id;
    }

    public class InAPP_Node
    {
        public enum INAPP_Type
        {
            NO_ADS,
            ADD_COIN,
            ADD_CHAR
        }

        public int idx;
        /// <summary>
        /// price is a string, not a number, so it cannot be used in arithmetic without parsing.
        /// </summary>
        public bool consumable;
        public string aos_code;
        public string ios_code;
        public string price;
        public INAPP_Type inapp_type;
        public int inapp_value;
    }

    public class Achievement_Node
    {
        public enum GroupType
        {
            LEADERBOARD,
            ACHIEVEMENT
        }

        public int idx;
        public GroupType ach_group;
        public int ach_count1;
        public int ach_count2;
        public string ios_code;
        public string android_code;
    }

    public class Quest_Node
    {
        /// <summary>
        /// Quest_Node.RewardType and Gacha_Node.RewardType are separate nested enums with different
        /// members, so code must qualify which one it means.
        /// </summary>
        public enum RewardType
        {
            COIN,
            CHARACTER,
            ITEM
        }

        public int idx;
        public string quest_id;
        public string quest_caption;
        public UserActionType quest_type;
        public int quest_count;
        public RewardType reward_type;
        public int reward_value;
    }

    public class Boost_Node
    {
        public enum BoostType
        {
            /// <summary>
            /// BoostType starts at 1, so BONUS_LIFE is 2 and MAGNET is 5; a default BoostType value
            /// of 0 matches no member.
            /// </summary>
            JETPACK = 1,
            BONUS_LIFE,
            TROPHY,
            WALLET,
            MAGNET
        }

        public int idx;
        public string boost_caption;
        public string boost_resource;
        public BoostType boost_type;
    }

    public class Currency_Node
    {
        /// <summary>
        /// Here ADS is 0 and INAPP is 1, which does not line up with CharacterPurchaseType, where
        /// INAPP is 2 and ADS is 3, so the two enums cannot be cast into each other.
        /// </summary>
        public enum PurchaseType
        {
            ADS,
            INAPP
        }

        public int idx;
        public int coin_value;
        public PurchaseType purchase_type;
        public int purchase_value;
    }

    public class Gacha_Node
    {
        public enum RewardType
        {
            BOOST,
            COIN,
            CHAR
        }

        public int idx;
        public RewardType reward_type;
        public int reward_id;
        public int reward_count;
        /// <summary>
        /// probability is a plain int; nothing in this class sums or normalises it across entries.
        /// </summary>
        public int probability;
    }

    public class City_Category_Node
    {
        public int index;
        public string name;
        public string image;
    }

    public class NPC_Node
    {
        public int NPC_index;
        public string NPC_image;
        public int type;
        public int per_great;
        public int per_good;
        public int per_bad;
        public string NPC_name;
        public int city_index;
    }

    public class PooGauge_Node
    {
        public int city_index;
        public int level;
        public int gauge_length;
        public int upgrade_cost;
    }

    public class Game_Node
    {
        public string name;
        public string image;
        public string aos_address;
        public string ios_address;
    }

    public class Item_Node
    {
        public int skin_index;
        public string skin_name;
    }
}
