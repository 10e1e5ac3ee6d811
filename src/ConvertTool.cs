/*
 * Formats large numbers by dividing by 1000 until below 1000, counting steps in Recur_Count, which
 * picks the suffix from Gold_List (Weight_List for weights). Awake fills the suffix lists, so they
 * are empty before then.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConvertTool : MonoSingleton<ConvertTool>
{

    public int Recur_Count = 0;

    public List<string> Gold_List = new List<string> ();
    public List<string> Weight_List = new List<string> ();

    void Awake ()
    {
        Recur_Count = 0;

        Gold_List.Add(string.Empty);
        Gold_List.Add("K");
        Gold_List.Add("M");
        Gold_List.Add("B");

        Gold_List.Add("KB");
        Gold_List.Add("MB");
        Gold_List.Add("BB");

        Gold_List.Add("KBB");
        Gold_List.Add("MBB");
        Gold_List.Add("BBB");

        Weight_List.Add("G");
        Weight_List.Add("KG");
        Weight_List.Add("T");
        Weight_List.Add("KT");


    }

    
    void Start ()
    {
        
    }


    #region 재귀적으로 GoldData 수정
    public string ConvertGold(double _data)
    {
        // Recur_Count is shared, so it is zeroed before each pass. Example: 1500 takes one step to
        // 1.50 and becomes 1.50K; 999 takes none and stays 999.
        Recur_Count = 0;
        string _ConvertData = RecursiveGoldData(_data);


        return _ConvertData + Gold_List[Recur_Count];
        
    }
    #endregion


    #region 재귀적으로 WeightData 수정
    public string ConvertWeight(double _data)
    {
        Recur_Count = 0;
        string _ConvertData = RecursiveWeightData(_data);

        return _ConvertData + Weight_List[Recur_Count];
    }
    #endregion

    #region 재귀적으로 GoldData 확인
    public string RecursiveGoldData(double _data)
    {
        double _CheckNumber = _data;

        if (_CheckNumber >= 1000)
        {
            // 0.001f is a float literal, so each step scales by a value slightly off 0.001.
            _CheckNumber = _CheckNumber * 0.001f;
            ++Recur_Count;

            // Past the last suffix the count stays at 9 and the value after nine steps is printed,
            // e.g. 1234.57BBB.
            if (Recur_Count >= Gold_List.Count)
            {
                Recur_Count = Gold_List.Count - 1;
                return string.Format("{0:0.00}", _data);
            }

            

            return RecursiveGoldData(_CheckNumber);
        }

        if (Recur_Count == 0)
        { 
            return _data.ToString();
        }
      
        return string.Format("{0:0.00}", _data);
    }
    #endregion


    #region 재귀적으로 WeightData 확인
    /// <summary>
    /// Same stepping capped at the four Weight_List entries; it returns only the number, so a
    /// caller zeroes Recur_Count first and appends Weight_List[Recur_Count].
    /// </summary>
    public string RecursiveWeightData(double _data)
    {
        double _CheckNumber = _data;

        if (_CheckNumber >= 1000)
        {
            _CheckNumber = _CheckNumber * 0.001f;
            ++Recur_Count;

            if (Recur_Count >= Weight_List.Count)
            {
                Recur_Count = Weight_List.Count - 1;
                return string.Format("{0:0.00}", _data);
            }



            return RecursiveWeightData(_CheckNumber);
        }

        if (Recur_Count == 0)
        {
            return _data.ToString();
        }

        return string.Format("{0:0.00}", _data);
    }
    #endregion


}
