namespace QuadeRio
{
    /// <summary>
    /// Looks up a hidden message text for a window title. The real texts are not part of this
    /// source, so each key answers a neutral token made from the key: the number as text.
    /// </summary>
    public static class StringManagement
    {
        public static string returnSpecificString(string strTitle, int iKey)
        {
            return iKey.ToString();
        }
    }
}
