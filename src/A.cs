namespace A
{
    /// <summary>
    /// Looks up the program's hidden texts. Their real text is not part of this source, so each
    /// key answers a neutral token made from the key itself: the number as text.
    /// </summary>
    public static class c2d380f1e8563c3df441ae73455bc91f6
    {
        public static string c19edea372b3fb8b09fa0645010dd2c1b(int iKey)
        {
            return iKey.ToString();
        }
    }
}
