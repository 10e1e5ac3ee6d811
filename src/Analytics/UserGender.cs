/*
 * Analytics user gender; None = 0 is the default when the gender is unset.
 */
namespace Analytics
{
    public enum UserGender
    {
        None = 0,
        Male = 1,
        Female = 2,
    }
}
