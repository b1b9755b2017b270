namespace QuadeRio
{
    /// <summary>
    /// One message as listed in the Wizard's grid.
    /// </summary>
    public class InBoxClass
    {
        public string Serial { get; set; }
        public string Subject { get; set; }
        public string Att { get; set; }
    }
}
