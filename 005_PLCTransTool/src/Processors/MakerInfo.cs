namespace PLCTransTool.Processors
{
    /// <summary>
    /// A maker with its display name and its models.
    /// </summary>
    public class MakerInfo
    {
        public readonly string Name;
        public readonly Model[] Models;

        public MakerInfo(string name, Model[] models)
        {
            Name = name;
            Models = models;
        }
    }
}
