namespace VRUiKits.Utils
{
    /// <summary>
    /// Declaration order sets the values, with RightHand as 0 by default.
    /// </summary>
    public enum Pointer { RightHand, LeftHand, Eye }
}
