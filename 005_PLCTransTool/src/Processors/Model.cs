using PLCTransTool;

namespace PLCTransTool.Processors
{
    /// <summary>
    /// How files are handled for a model: copied as they are, or packed as LZH or ZIP.
    /// </summary>
    public enum ProcessType
    {
        CopyOnly,
        LhaCompress,
        ZipCompress
    }

    /// <summary>
    /// The direction of a transfer, choosing which extension pair of a model applies.
    /// </summary>
    public enum ProcessMode
    {
        Send,
        Recieve,
        ExecFile
    }

    /// <summary>
    /// A model of a maker: its display name, how its files are processed, and the file extensions
    /// (source and destination) used when sending, receiving and executing.
    /// </summary>
    public class Model
    {
        public readonly string Name;
        public readonly string[] SendSrcExts;
        public readonly string[] SendDestExts;
        public readonly string[] RecvSrcExts;
        public readonly string[] RecvDestExts;
        public readonly string[] ExecSrcExts;
        public readonly string[] ExecDestExts;
        public readonly ProcessType ProcessType;

        public Model(string name, string[] sendSrcExts, string[] sendDestExts, string[] recvSrcExts, string[] recvDestExts, string[] execSrcExts, string[] execDestExts, ProcessType processType)
        {
            Name = name;
            SendSrcExts = sendSrcExts;
            SendDestExts = sendDestExts;
            RecvSrcExts = recvSrcExts;
            RecvDestExts = recvDestExts;
            ExecSrcExts = execSrcExts;
            ExecDestExts = execDestExts;
            ProcessType = processType;
        }
    }
}
