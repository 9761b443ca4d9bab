namespace TelraDor
{
    /// <summary>
    /// Data versions stored in CControlData.Version. They are compared as text with
    /// string.CompareTo, and a new file starts with an empty version, which sorts before all of
    /// them.
    /// </summary>
    public static class CPelviMexJobVersions
    {
        // From this version on a file holds its default payment options.
        public const string KITS_INTRODUCED = "2.0";
    }
}
