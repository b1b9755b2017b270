namespace QuadeRio
{
    /// <summary>
    /// The program's hidden texts. Their real text is not part of this source, so each field
    /// answers a neutral token: the field's own name.
    /// </summary>
    public static class StringDecryption
    {
        public static string Field_2 { get { return "Field_2"; } }
        public static string Field_3 { get { return "Field_3"; } }
        public static string Field_4 { get { return "Field_4"; } }
        public static string Field_5 { get { return "Field_5"; } }
        public static string Field_6 { get { return "Field_6"; } }
        public static string Field_7 { get { return "Field_7"; } }
        public static string Field_8 { get { return "Field_8"; } }
        public static string Field_9 { get { return "Field_9"; } }
        public static string Field_10 { get { return "Field_10"; } }
        public static string Field_11 { get { return "Field_11"; } }
        public static string Field_12 { get { return "Field_12"; } }
        public static string Field_13 { get { return "Field_13"; } }
        public static string Field_14 { get { return "Field_14"; } }
        public static string Field_15 { get { return "Field_15"; } }
        public static string Field_16 { get { return "Field_16"; } }
        public static string Field_17 { get { return "Field_17"; } }
        public static string Field_18 { get { return "Field_18"; } }
    }
}
