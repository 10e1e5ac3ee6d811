/*
 * Keeps a boolean flag stored in PlayerPrefs under the key name: the constructor loads it (stored
 * 0 is false), and setting value writes 1 or 0 and saves immediately.
 */
using System;
using UnityEngine;

[Serializable]
public struct PlayState 
{
    public string  name; 
    public bool    st;

    public PlayState(string n)
    {
        name = n;
        st = PlayerPrefs.GetInt(name, 0) == 0 ? false : true;
    }

    public bool value
    {
        set
        {
            st = value;
            PlayerPrefs.SetInt(name, value ? 1 : 0);
            PlayerPrefs.Save();
        }
        get
        {
            return st;
        }
    }

    static public implicit operator bool(PlayState s)
    {
        return s.value;
    }

    /// <summary>
    /// Returns true only on the call that turns the flag on.
    /// </summary>
    public bool Check()
    {
        if ( !value )
        {
            value = true;
            return true;
        } 
        return false;
    }
}
