/*
 * Shows one interior reward as a grid slot and lets the player equip it. SettingData stores the
 * node and the ownership flag, then draws the slot through ResetUI. A click checks that the item
 * can be taken, equips it, clears the new-item marker and broadcasts Select_InteriorSlot, which
 * makes every registered slot (this one included) redraw its selected and locked state. After a
 * short delay the slot shows how the total interior bonus changed, with an up or a down arrow.
 */
using Neon;
using UnityEngine;

public class Grid_InteriorSlot : GameEventHandler
{
    public  UILabel         Label_Num;
    public  UISprite        Sprite_Interior;
    
    public  GameObject      LockObject;
    public  GameObject      SelectObject;
    public  GameObject      NormalObject;
    public  GameObject      newItem;
    
    public  GameObject      upPoint;
    public  GameObject      dnPoint;
    public  UILabel         upPointTxt;
    public  UILabel         dnPointTxt;

    public  Animator        animator;
    
    /// <summary>
    /// Mission reward node shown by this slot. SettingData sets it, and it must be set before a
    /// click or a ResetUI reads it.
    /// </summary>
    TableContext_Mission.Reward_Node    m_NodeInfo;
    /// <summary>
    /// True when the player does not own the item. ResetUI then shows the lock and hides the
    /// number, icon and selection.
    /// </summary>
    bool                                m_noHave;

    void Awake()
    {
        this.RegisterGameEvent(GameEventType.Select_InteriorSlot);
    }

    void OnEnable()
    {
    }

    public override void OnDestroy()
    {
        this.UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch(ge.event_type)
        {
            case GameEventType.Select_InteriorSlot   :
                this.ResetUI();
                break;
        }
    }

    public void OnClickButton_Slot()
    {
        // Read before UpdateInterior so that the delayed callback can compare the bonus before and
        // after equipping.
        float _preScore = DataManager.GetData.commonInfo.GetInteriorBonus();

        if( false == DataManager.GetData.commonInfo.CheckGetInterior(m_NodeInfo) ) return;
        if (newItem.activeSelf)
        {
            InteriorManager.newInterior = null;
            newItem.SetActive(false);
        }

        DataManager.GetData.commonInfo.UpdateInterior( m_NodeInfo.type, m_NodeInfo );

        NJUtil.SendGameEvent(GameEventType.Select_InteriorSlot, null, m_NodeInfo.type, m_NodeInfo.name, m_NodeInfo.bonus_score);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

        // Runs after the delay passed as 0.1f. Example: a bonus of 12.0 before and 14.5 after
        // gives a gap of 2.5, so the up label reads "+2.5%" and only upPoint shows. A gap of -1.2
        // gives "-1.2%" on the down label, whose minus sign comes from the number itself. A zero
        // gap hides both arrows.
        Neon.MDelay.Begin(this.gameObject, 0.1f, () =>
        {
            float _curScore = DataManager.GetData.commonInfo.GetInteriorBonus();
            float _gapPer = _curScore - _preScore;

            this.upPointTxt.text = string.Format("+{0:0.0}%", _gapPer);
            this.dnPointTxt.text = string.Format(  "{0:0.0}%", _gapPer);

            this.upPoint.SetActive( (_gapPer >  0.0f) );
            this.dnPoint.SetActive( (_gapPer <  0.0f) );

            this.animator.CrossFadeInFixedTime("interior_slot_label_number_appear", 0.0f);
        });
    }

    public void SettingData( st_Interior _node )
    {
        m_NodeInfo    = _node.Node;
        m_noHave      = (false == _node.have);

        this.ResetUI();
    }
        
    void ResetUI()
    {
        this.Label_Num.text     = string.Empty;

        this.LockObject.SetActive(false);
        this.Sprite_Interior.gameObject.SetActive(false);
        this.upPoint.SetActive(false);
        this.dnPoint.SetActive(false);

        // Only these three types load the Icon_Interior01 atlas. Every other type keeps whatever
        // atlas the sprite already has and only changes the sprite name.
        if (m_NodeInfo.type == InteriorType.Pc || 
            m_NodeInfo.type == InteriorType.Cup || 
            m_NodeInfo.type == InteriorType.DeskObject)
        {
            UIAtlas atlas = MonoSingleton<SkinController>.Instance.LoadAtlas ( "Icon_Interior01" );
            this.Sprite_Interior.atlas = atlas;
            this.Sprite_Interior.spriteName = DataManager.GetData.commonInfo.GetInteriorImageName(m_NodeInfo);
            this.Sprite_Interior.gameObject.SetActive(true);
        }
        else
        {
            Sprite_Interior.spriteName = DataManager.GetData.commonInfo.GetInteriorImageName(m_NodeInfo);
            this.Sprite_Interior.gameObject.SetActive(true);
        }

        bool _new = (InteriorManager.newInterior != null) && (InteriorManager.newInterior.idx == m_NodeInfo.idx);
        newItem.SetActive(_new);

        TableContext_Mission.Reward_Node _apply = DataManager.GetData.commonInfo.Get_InteriorInfo(m_NodeInfo.type);                
        // Marked selected when the interior applied for this type has the same image name. A null
        // lookup means nothing is applied, so the mark stays off.
        this.SelectObject.SetActive(_apply != null && _apply.image == m_NodeInfo.image);

        // A bonus_score of 3 shows as "3%".
        this.Label_Num.text = string.Format("{0}%", m_NodeInfo.bonus_score.ToString());

        // Runs last, so the locked state overrides the number, icon and selection set above.
        if( m_noHave )
        {
            this.Label_Num.text = string.Empty;

            this.LockObject.SetActive(true);
            this.Sprite_Interior.gameObject.SetActive(false);
            this.SelectObject.SetActive(false);
        }

    }

}
