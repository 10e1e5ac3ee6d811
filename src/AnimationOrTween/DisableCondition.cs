/*
 * Its values mirror Direction, with -1 for the reverse direction, 1 for forward and 0 for never
 * disabling.
 */
namespace AnimationOrTween
{
    [DoNotObfuscateNGUI]
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
