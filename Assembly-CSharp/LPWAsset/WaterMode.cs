/*
 * Flag values for water rendering, where Simple is zero and Reflective and Refractive combine.
 */
namespace LPWAsset
{
    [System.Flags]
    public enum WaterMode
    {
        Simple = 0,
        Reflective = 1,
        Refractive = 2
    }
}
