/*
 * The big-gold banner ObjectManager shows on BigGold; it writes the amount into Label_Num.
 */
using UnityEngine;

public class GoldEffect : MonoBehaviour
{
    public UILabel Label_Num;
}
