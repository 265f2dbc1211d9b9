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
}
