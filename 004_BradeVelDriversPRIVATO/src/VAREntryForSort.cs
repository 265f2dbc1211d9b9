/*
 * Small record pairing a variable name with an int index and a data type.
 */
namespace BradeVel.Drivers.PRIVATO
{
    public struct VAREntryForSort
    {
        public string m_strVarName;
        public int m_iIndex;
        public ushort m_usDataType;
    }
}
