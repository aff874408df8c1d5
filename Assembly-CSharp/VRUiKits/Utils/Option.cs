namespace VRUiKits.Utils
{
    /// <summary>
    /// A struct, so assigning or passing it copies its value.
    /// </summary>
    [System.Serializable]
    public struct Option
    {
        public string value;
    }
}
