/*
 * Groups a plain struct that pairs a version string with its context text.
 */
#region Changlog
public struct ATVChangelog
{
    public string version;
    public string context;
}
#endregion
