/*
 * Audience Network banner placement; CUSTOM = 0 is the default, and TOP and BOTTOM are 1 and 2.
 */
namespace AudienceNetwork
{
    public enum AdPosition
    {
        CUSTOM = 0,
        TOP = 1,
        BOTTOM = 2,
    }
}
