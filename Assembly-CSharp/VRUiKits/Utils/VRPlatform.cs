namespace VRUiKits.Utils
{
    /// <summary>
    /// NONE is 0, so it is the default for an unset field.
    /// </summary>
    public enum VRPlatform { NONE, OCULUS, VIVE, VIVE_STEAM2 }
}
