/*
 * Plain value types describe variables, their data types and their worksheets. A VAREntry keeps
 * offset and length pairs for its name and comment beside string copies of that text. A
 * VARDataType owns an array of VARSubItem records, each with its own word and bit offset.
 */
namespace BradeVel.Drivers.PRIVATO
{
    public struct VAREntry
    {
        public ushort m_usDeviceCode;
        public ushort m_usDataType;
        public uint m_ulAddress;
        public uint m_ulVarNameOffset;
        public ushort m_usVarNameLength;
        public ushort m_usWorkSheet;
        public uint m_ulCommentOffset;
        public ushort m_usCommentLength;
        public byte m_ucDeviceType;
        public byte m_ucBitPosition;

        //Added string members to preserve content
        public string m_strVarName;
        public string m_strComment;
    };

    public struct VARSubItem
    {
        public ushort m_usDataType;
        public ushort m_usWordOffset;
        public ushort m_usBitOffset;
        public string m_strName;
    };

    public struct VARDataType
    {
        public short m_sSubItemsInfo;
        public ushort m_usSubItemListIndex;
        public ushort m_usArraySize;
        public ushort m_usArrayType;
        public ushort m_usDataTypeSize;

        public string m_strName;
        /// <summary>
        /// An array is a reference, so copying a VARDataType struct shares the same sub-item array.
        /// </summary>
        public VARSubItem[] m_stSubItems;
    };

    public struct VarWorksheet
    {
        public string	m_strWorkSheetName;	//worksheet name
        public string	m_strResourceName;   //Resource name
        public string	m_strConfigurationName;	//configuration name
    };
}
