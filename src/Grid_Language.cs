/*
 * Draws one entry of a language list and switches the game to that language when clicked. SetInfo
 * stores the language. SetUI shows the selection mark when it matches the saved language type and
 * fills the label with that language's caption. The click swaps the title font on the labels it
 * finds, stores the new language and broadcasts ChangeLanguage so that listeners can redraw.
 */
using UnityEngine;

public class Grid_Language : MonoBehaviour
{
    public  SystemLanguage m_Language;
    public  UILabel Label_Language;
    public  GameObject img_Select;

    public  void    SetInfo( SystemLanguage _Language )
    {
        m_Language = _Language;
    }
    public  void    SetUI()
    {
        // This only turns the mark on and never turns it off, so an entry that was marked earlier
        // stays marked.
        if( m_Language == DataManager.GetData.commonInfo.m_LangType)
        {
            this.img_Select.SetActive( true );
        }
        // The twelve listed languages map in order to caption keys cp_language_001 through
        // cp_language_012. Any other language leaves the label text unchanged.
        switch(m_Language)
        {
            case SystemLanguage.Korean             : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_001")); break;
            case SystemLanguage.English            : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_002")); break;
            case SystemLanguage.Spanish            : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_003")); break;
            case SystemLanguage.Portuguese         : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_004")); break;
            case SystemLanguage.ChineseSimplified  : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_005")); break;
            case SystemLanguage.Indonesian         : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_006")); break;
            case SystemLanguage.Russian            : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_007")); break;
            case SystemLanguage.German             : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_008")); break;
            case SystemLanguage.Vietnamese         : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_009")); break;
            case SystemLanguage.French             : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_010")); break;
            case SystemLanguage.Thai               : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_011")); break;
            case SystemLanguage.ChineseTraditional : NJUtil.SetText(ref this.Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_012")); break;
        }
    }
    public  void    OnClickButton()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

        // Only this entry's mark is switched on; the other entries are not touched here.
        this.img_Select.SetActive( true );


        // Korean gets the title font under Font/KR. Every other language, including the Chinese,
        // Thai and Russian entries, gets the font under Font/EN.
        if (m_Language == SystemLanguage.Korean)
        {
            Font titleFont = Resources.Load<Font>("Font/KR/Title");
            // FindObjectsOfType returns only labels on active objects, so labels that are inactive
            // at this moment keep their old font.
            UILabel[] allLabels = GameObject.FindObjectsOfType<UILabel>();
            foreach (UILabel label in allLabels)
            {
                label.trueTypeFont = titleFont;
            }
        }
        else
        {
            Font titleFont = Resources.Load<Font>("Font/EN/Title");
            UILabel[] allLabels = GameObject.FindObjectsOfType<UILabel>();
            foreach (UILabel label in allLabels)
            {
                label.trueTypeFont = titleFont;

            }
        }
        // The font is swapped before the language is stored and the event is sent, so listeners
        // that redraw on ChangeLanguage already see the new font.
        NJUtil.SetCurrentLanguage( m_Language );
        NJUtil.SendGameEvent(GameEventType.ChangeLanguage, null);
    }
}
