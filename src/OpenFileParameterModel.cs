namespace QuadeRio
{
    /// <summary>
    /// The file found on the path of a clicked tree node.
    /// </summary>
    public class OpenFileParameterModel
    {
        public string FilePath { get; set; }
    }
}
