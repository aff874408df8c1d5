namespace VRUiKits.Utils
{
    /// <summary>
    /// Declaration order sets the values, with Disabled as 0 by default.
    /// </summary>
    public enum ButtonDeactiveStyle { Disabled, Hidden }
}
