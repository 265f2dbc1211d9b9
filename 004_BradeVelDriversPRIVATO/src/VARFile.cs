/*
 * Reads, edits and rebuilds the binary variable file of a PLC model, held as a byte array that an
 * EXTFile object supplies and takes back. Initialize must run first. It fetches the bytes and
 * walks the fixed 80-byte header, the worksheet records, the user data type records with their sub
 * items, and the variable entries with their string region. It fills the public lists and the
 * name-to-index hashtable. AddDataType and DeleteDataType then change the data type list and
 * hashtable in memory, leaving indices 0 to 12 to the built-in types. SaveVARFile writes the same
 * sections in the same order, padded to four bytes, back to the EXTFile.
 */
using System;
using System.Collections;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace BradeVel.Drivers.PRIVATO
{
    /// <summary>
    /// This class represents a PLC variable file of type .VAR.
    /// </summary>
    public class VARFile
    {

        #region Constant Definitions

        // Variable File Headers
        private const int VAR_HEADER_SIZE = 80;
        /// <summary>
        /// The 80-byte header holds the model at byte 0, the counter at 2, a 32-char UTF-16 file
        /// name over bytes 4 to 67, a four-byte size at 68, and four ushort counts at 72, 74, 76
        /// and 78. VAR_HEADER_BASE is zero and only shifts where Initialize and SaveVARFile start
        /// the worksheet section.
        /// </summary>
        private const int VAR_HEADER_BASE = 0;
        private const int VAR_HEADER_MODEL_OFFSET = 0;
        private const int VAR_HEADER_COUNTER_OFFSET = 2;
        // Variable File Name : 32 char-s (64bytes)
        private const int VAR_HEADER_NAME_OFFSET = 4;
        /// <summary>
        /// The four-byte size field stores the total file length minus 72, which is the number of
        /// bytes that follow this field; an 80-byte header-only file stores 8.
        /// </summary>
        private const int VAR_HEADER_SIZE_OFFSET = 68;
        private const int VAR_HEADER_WORKSHEET_COUNT_OFFSET = 72;
        /// <summary>
        /// The stored data type count covers user types only. Initialize adds the 13 built-in types
        /// on top, so a file holding 3 user types gives m_DataTypeCount 16.
        /// </summary>
        private const int VAR_HEADER_DATA_COUNT_OFFSET = 74;
        /// <summary>
        /// Total number of sub item records across all structure types in the file; array types own
        /// none and add nothing here.
        /// </summary>
        private const int VAR_HEADER_SUBITEM_COUNT_OFFSET = 76;
        private const int VAR_HEADER_ENTRY_COUNT_OFFSET = 78;

        // Worksheet
        private const int VAR_WORKSHEET_BASE = 80;
        /// <summary>
        /// Each worksheet record is 144 bytes: three 48-byte fields of 24 UTF-16 chars. The
        /// worksheet name is at 0, the resource name at 48 and the configuration name at 96. A name
        /// of exactly 24 chars has no zero after it, and the readers handle that by stopping after
        /// 24 chars.
        /// </summary>
        private const int VAR_WORKSHEET_SIZE = 144;
        private const int VAR_WORKSHEET_NAME_OFFSET = 0;
        private const int VAR_WORKSHEET_RESOURCE_OFFSET = 48;
        private const int VAR_WORKSHEET_CONFIG_OFFSET = 96;

        // Data type
        private const int VAR_DATA_TYPE_SIZE = 70;
        /// <summary>
        /// Each user data type record is 70 bytes: sub item count at 0, index of its first sub item
        /// at 2, a 30-char name over bytes 4 to 63, array size at 64, array element type index at
        /// 66 and type size at 68. For an array type, AddDataType puts the lower bound in the sub
        /// item count slot.
        /// </summary>
        private const int VAR_DATA_THIS_SUB_ITEM_COUNT_OFFSET = 0;
        private const int VAR_DATA_SUB_ITEM_LIST_INDEX_OFFSET = 2;
        private const int VAR_DATA_TYPE_NAME_OFFSET = 4;
        private const int VAR_DATA_TYPE_ARRAY_SIZE_OFFSET = 64;
        private const int VAR_DATA_TYPE_ARRAY_TYPE_OFFSET = 66;
        private const int VAR_DATA_TYPE_SIZE_OFFSET = 68;

        // Sub items
        private const int VAR_DATA_TYPE_SUB_ITEM_SIZE = 66;
        /// <summary>
        /// Each sub item record is 66 bytes: its data type index at 0, word offset at 2, bit offset
        /// at 4 and a 30-char name over bytes 6 to 65. Records follow one another in the order of
        /// the structure types that own them.
        /// </summary>
        private const int VAR_SUB_ITEM_DATA_TYPE_OFFSET = 0;
        private const int VAR_SUB_ITEM_WORD_OFFSET_OFFSET = 2;
        private const int VAR_SUB_ITEM_BIT_OFFSET_OFFSET = 4;
        private const int VAR_SUB_ITEM_NAME_OFFSET = 6;

        // Entries
        public const int VAR_ENTRY_SIZE = 24;
        /// <summary>
        /// Each entry is 24 bytes: device code at 0, data type at 2, four-byte address at 4,
        /// four-byte name pointer at 8, name length at 12, worksheet id at 14, four-byte comment
        /// pointer at 16, comment length at 20, then one byte each for device type at 22 and bit
        /// position at 23. Pointers are byte offsets from the start of the string region that
        /// follows the entry table; lengths count UTF-16 chars.
        /// </summary>
        private const int VAR_ENTRY_DEVICE_CODE_OFFSET = 0;
        private const int VAR_ENTRY_DATA_TYPE_OFFSET = 2;
        private const int VAR_ENTRY_ADDRESS_OFFSET = 4;
        private const int VAR_ENTRY_VAR_POINTER_OFFSET = 8;
        private const int VAR_ENTRY_VAR_LENGTH_OFFSET = 12;
        private const int VAR_ENTRY_WORKSHEET_ID_OFFSET = 14;
        private const int VAR_ENTRY_COMMENT_POINTER_OFFSET = 16;
        private const int VAR_ENTRY_COMMENT_LENGTH_OFFSET = 20;
        private const int VAR_ENTRY_DEVICE_TYPE_OFFSET = 22;
        private const int VAR_ENTRY_BIT_POS_OFFSET = 23;

        // Maximums
        public const int VAR_DATA_TYPE_NAME_MAX = 30;
        /// <summary>
        /// VAR_DATA_TYPE_NAME_MAX bounds the 30-char name fields. Through GetVarNameByteLength it
        /// is also the default byte limit in IsValidVarName. The two 65535 limits equal the largest
        /// ushort, the width of the header counts.
        /// </summary>
        public const int VAR_FILENAME_MAX = 32;
        public const int VAR_WORKSHEET_NAME_MAX = 24;
        public const int WORKSHEET_COUNT_MAX = 65535;
        public const int DATA_TYPE_MAX = 65535;

        // Device code masks
        public const ushort PRIVATO_VAR_ENTRY_MASK = 0x7FFF;
        /// <summary>
        /// SaveVARFile builds each device code as the entry index ORed with 0x8000, so entry 3 is
        /// written as 0x8003; the 0x7FFF mask extracts the index part again.
        /// </summary>
        public const ushort PRIVATO_VAR_VARIABLE_MASK = 0x8000;

        #endregion Constant Definitions

        #region Enumerations

        // Data type of variable (standard types)
        public enum DRV_PRIVATO_VAR_DATA_TYPES
        {
            /// <summary>
            /// Member order matches the rows of m_strStandardDataTypes, so each value is also that
            /// built-in type's index in m_stDataTypeList: BOOL is 0, STRING is 9 and DATE_AND_TIME
            /// is 12. PRIVATO_VAR_DATA_TYPE_MAX is 13, the first index a user type can take, and
            /// STRUCT_MIN repeats it.
            /// </summary>
            PRIVATO_VAR_DATA_TYPE_BOOL,
            PRIVATO_VAR_DATA_TYPE_INT,
            PRIVATO_VAR_DATA_TYPE_DINT,
            PRIVATO_VAR_DATA_TYPE_UINT,
            PRIVATO_VAR_DATA_TYPE_UDINT,
            PRIVATO_VAR_DATA_TYPE_REAL,
            PRIVATO_VAR_DATA_TYPE_TIME,
            PRIVATO_VAR_DATA_TYPE_WORD,
            PRIVATO_VAR_DATA_TYPE_DWORD,
            PRIVATO_VAR_DATA_TYPE_STRING,
            PRIVATO_VAR_DATA_TYPE_DATE,
            PRIVATO_VAR_DATA_TYPE_TIME_OF_DAY,
            PRIVATO_VAR_DATA_TYPE_DATE_AND_TIME,
            PRIVATO_VAR_DATA_TYPE_MAX,
            PRIVATO_VAR_DATA_TYPE_STRUCT_MIN = PRIVATO_VAR_DATA_TYPE_MAX,
            PRIVATO_VAR_DATA_TYPE_STRUCT_MAX = 65535
        }

        #endregion enumerations

        #region Public Member Data

        // Standard data types
        private string[][] m_strStandardDataTypes = new string[][]
        { new string[] {"BOOL","0"},
        new string[] {"INT","1"},
        new string[] {"DINT","2"},
        new string[] {"UINT","1"},
        new string[] {"UDINT","2"},
        new string[] {"REAL","2"},
        new string[] {"TIME","2"},
        new string[] {"WORD","1"},
        new string[] {"DWORD","2"},
        new string[] {"STRING","64"},
        new string[] {"DATE","2"},
        new string[] {"TIME_OF_DAY","2"},
        new string[] {"DATE_AND_TIME","2"}};

        /// <summary>
        /// The number of standard data types
        /// </summary>
        public int m_StandardDataTypesCount;

        /// <summary>
        /// List of standard data types (do not delete)
        /// </summary>
        public VAREntry[] m_stDataTypeEntryListImage;

        /// <summary>
        /// Hashtable of the data types
        /// </summary>
        public Hashtable m_TblDataTypes;

        /// <summary>
        /// The number of variables
        /// </summary>
        public int m_VAREntryCount;

        /// <summary>
        /// List of variables
        /// </summary>
        public VAREntry[] m_VAREntryList;

        /// <summary>
        /// The number of data types, includes the standard data types
        /// </summary>
        public int m_DataTypeCount;

        /// <summary>
        /// List of data types
        /// </summary>
        public VARDataType[] m_stDataTypeList;

        /// <summary>
        /// The number of worksheets
        /// </summary>
        public int m_WorkSheetCount;

        /// <summary>
        /// List of worksheets
        /// </summary>
        public VarWorksheet[] m_stWorkSheetList;

        #endregion Public Member Data

        #region Private Member Data

        /// <summary>
        /// Contents of the VAR file in a byte array
        /// </summary>
        private byte[] m_VARData;

        /// <summary>
        /// The variable entry base address
        /// </summary>
        private int m_VAREntryBase;

        /// <summary>
        /// The EXT file object
        /// </summary>
        private EXTFile m_EXTFile;

        /// <summary>
        /// The variable's model
        /// </summary>
        private ushort m_usModel;

        /// <summary>
        /// Counter
        /// </summary>
        private ushort m_usCounter;

        /// <summary>
        /// Variable file name
        /// </summary>
        private char[] m_chVARFileName;

        /// <summary>
        /// Resource manager
        /// </summary>
        private ResourceManager m_rmString;

        #endregion Private Member Data

        #region Constructor / Destructor

        /// <summary>
        /// VAR File object
        /// </summary>
        public VARFile()
        {
            // Counts start at zero and the lists stay null until Initialize fills them. The
            // hashtable is created empty here; Initialize, AddDataType and DeleteDataType are the
            // methods that write to it.
            m_VAREntryCount = 0;
            m_VAREntryBase = 0;
            m_EXTFile = null;

            // Data types
            m_TblDataTypes = new Hashtable();
            m_stDataTypeList = null;

            // Fixed at 32 chars, so Initialize can copy the header name slot by slot and
            // SaveVARFile writes back exactly 64 bytes.
            m_chVARFileName = new char[VARFile.VAR_FILENAME_MAX];

            // Worksheets
            m_WorkSheetCount = 0;
            m_stWorkSheetList = null;

            // Create the resource manager object
            string strResourceName = string.Format("{0}.String",GetType().Namespace);
            // String resources are looked up under the class namespace plus ".String" in this
            // assembly; the message and title keys used by SaveVARFile and AddDataType come from
            // there.
            m_rmString = new ResourceManager(strResourceName,
                System.Reflection.Assembly.GetExecutingAssembly());
        }

        #endregion Constructor / Destructor

        #region Public Methods

        /// <summary>
        /// Shorthand for the three-argument Initialize with the message flag set to true.
        /// </summary>
        public bool Initialize(EXTFile ExtFile, ushort usModel)
        {
            return Initialize(ExtFile, usModel, true);
        }

        /// <summary>
        /// Fetches the bytes for the given model from the EXT file and decodes every section.
        /// Returns false if the buffer is shorter than the header, the entry table runs past its
        /// end, a structure's sub items run past its end, or any entry's strings fall outside it. A
        /// false return can leave the lists partly rebuilt. The model comes from the argument, not
        /// from the header, and SaveVARFile reuses it.
        /// </summary>
        public bool Initialize(EXTFile ExtFile, ushort usModel, bool bShowMessages)
        {
            m_EXTFile = ExtFile;
            m_usModel = usModel;

            m_EXTFile.GetExtFileData(usModel, out m_VARData);

            // m_VARData check
            if (m_VARData.Length < VAR_HEADER_SIZE)
            {
                /* Invalid file. */
                return false;
            }

            // Of the leading header words only the counter is read; the stored model word is
            // skipped and m_usModel keeps the caller's value.
            m_usCounter = BitConverter.ToUInt16(m_VARData, VAR_HEADER_COUNTER_OFFSET);

            int i;
            // Copies all 32 UTF-16 slots, trailing zeros included, so SaveVARFile can write the
            // name field back exactly as it was read.
            for (i = 0; i < VAR_FILENAME_MAX; i++)
            {
                m_chVARFileName[i] = BitConverter.ToChar(m_VARData, VAR_HEADER_NAME_OFFSET + (i * 2));
            }

            // Count
            m_VAREntryCount = BitConverter.ToUInt16(m_VARData, VAR_HEADER_ENTRY_COUNT_OFFSET);
            m_WorkSheetCount = BitConverter.ToUInt16(m_VARData, VAR_HEADER_WORKSHEET_COUNT_OFFSET);
            // The built-in types are counted in but never stored in the file: 3 user types in the
            // file give 3 + 13 = 16.
            m_DataTypeCount = BitConverter.ToUInt16(m_VARData, VAR_HEADER_DATA_COUNT_OFFSET) + m_strStandardDataTypes.Length;
            int SubItemCount = BitConverter.ToUInt16(m_VARData, VAR_HEADER_SUBITEM_COUNT_OFFSET);

            // Address Offsets
            int WorksheetInfo = VAR_HEADER_SIZE + VAR_HEADER_BASE;
            // Sections are contiguous, so each start is derived from the counts before it. With 2
            // worksheets, 3 user types and 4 sub items, worksheets start at 80, data types at 80 +
            // 2*144 = 368, sub items at 368 + 3*70 = 578 and entries at 578 + 4*66 = 842.
            int DataTypeInfo = WorksheetInfo + (m_WorkSheetCount * VAR_WORKSHEET_SIZE);
            int SubItemInfo = DataTypeInfo + ((m_DataTypeCount - m_strStandardDataTypes.Length) * VAR_DATA_TYPE_SIZE);
            m_VAREntryBase = SubItemInfo + (SubItemCount * VAR_DATA_TYPE_SUB_ITEM_SIZE);

            // The long arithmetic keeps a large entry count from wrapping before the comparison.
            // Only the fixed-size entry table is checked here; GetVAREntry checks each entry's
            // strings.
            if ((long)m_VAREntryBase + ((long)m_VAREntryCount * VAR_ENTRY_SIZE) > m_VARData.Length)
            {
                /* Invalid file. */
                return false;
            }

            // Get Worksheets
            m_stWorkSheetList = new VarWorksheet[m_WorkSheetCount];
            // Each string stops at the first zero char or after 24 chars, whichever comes first.
            // The record pointer then advances a fixed 144 bytes, however much was read.
            for (int i1 = 0; i1 < m_WorkSheetCount; i1++)
            {
                char ch;

                // Configuration
                string WorkSheetConfig = "";
                // One temporary string is reused for all three fields; this first pass reads the
                // configuration field at record byte 96.
                for (int i2 = 0; i2 < VAR_WORKSHEET_NAME_MAX; i2++)
                {
                    ch = BitConverter.ToChar(m_VARData, WorksheetInfo + VAR_WORKSHEET_CONFIG_OFFSET + (i2 * 2));
                    if (ch == '\0')
                    {
                        break;
                    }
                    WorkSheetConfig += ch.ToString();
                }
                m_stWorkSheetList[i1].m_strConfigurationName = WorkSheetConfig;

                // Resource
                WorkSheetConfig = "";
                // Resource name field at record byte 48.
                for (int i2 = 0; i2 < VAR_WORKSHEET_NAME_MAX; i2++)
                {
                    ch = BitConverter.ToChar(m_VARData, WorksheetInfo + VAR_WORKSHEET_RESOURCE_OFFSET + (i2 * 2));
                    if (ch == '\0')
                    {
                        break;
                    }
                    WorkSheetConfig += ch.ToString();
                }
                m_stWorkSheetList[i1].m_strResourceName = WorkSheetConfig;

                // WorkSheet
                WorkSheetConfig = "";
                // Worksheet name field, at the start of the record.
                for (int i2 = 0; i2 < VAR_WORKSHEET_NAME_MAX; i2++)
                {
                    ch = BitConverter.ToChar(m_VARData, WorksheetInfo + (i2 * 2));
                    if (ch == '\0')
                    {
                        break;
                    }
                    WorkSheetConfig += ch.ToString();
                }
                m_stWorkSheetList[i1].m_strWorkSheetName = WorkSheetConfig;

                WorksheetInfo += VAR_WORKSHEET_SIZE;
            }

            // Get Data Types
            m_stDataTypeList = new VARDataType[m_DataTypeCount];

            // Standard data types
            for (int i1 = 0; i1 < m_strStandardDataTypes.Length; i1++)
            {
                // Built-in types take indices 0 to 12 in the order of the table and the enum, with
                // no sub items and no array data. Their sizes are parsed from the table's second
                // column, so DINT gets 2, INT 1 and BOOL 0.
                m_TblDataTypes[m_strStandardDataTypes[i1][0]] = i1;

                m_stDataTypeList[i1].m_strName = m_strStandardDataTypes[i1][0];
                m_stDataTypeList[i1].m_sSubItemsInfo = 0;
                m_stDataTypeList[i1].m_usSubItemListIndex = 0;
                m_stDataTypeList[i1].m_usArraySize = 0;
                m_stDataTypeList[i1].m_usArrayType = 0;

                // Pick up the data type size
                m_stDataTypeList[i1].m_usDataTypeSize = UInt16.Parse(m_strStandardDataTypes[i1][1]);
            }

            // User types follow from index 13 in file order, so the list index of a type is 13
            // plus its position in the file's data type section.
            for (int i1 = m_strStandardDataTypes.Length; i1 < m_DataTypeCount; i1++)
            {
                char ch;

                string strDataName = "";
                // Type names stop at the first zero char or after 30 chars.
                for (int i2 = 0; i2 < VAR_DATA_TYPE_NAME_MAX; i2++)
                {
                    ch = BitConverter.ToChar(m_VARData, DataTypeInfo + VAR_DATA_TYPE_NAME_OFFSET + (i2 * 2));
                    if (ch == '\0')
                    {
                        break;
                    }
                    strDataName += ch.ToString();
                }

                // Hashtable
                m_TblDataTypes[strDataName] = i1;

                // Data Type Information
                short SubItemsInfo = BitConverter.ToInt16(m_VARData, DataTypeInfo + VAR_DATA_THIS_SUB_ITEM_COUNT_OFFSET);
                // The stored first-sub-item index is kept on the data type but plays no part in
                // reading; sub items are taken one after another from the running SubItemInfo
                // pointer instead.
                ushort SubItemListIndex = BitConverter.ToUInt16(m_VARData, DataTypeInfo + VAR_DATA_SUB_ITEM_LIST_INDEX_OFFSET);
                m_stDataTypeList[i1].m_strName = strDataName;
                m_stDataTypeList[i1].m_sSubItemsInfo = SubItemsInfo;
                m_stDataTypeList[i1].m_usSubItemListIndex = SubItemListIndex;

                m_stDataTypeList[i1].m_usArraySize = BitConverter.ToUInt16(m_VARData, DataTypeInfo + VAR_DATA_TYPE_ARRAY_SIZE_OFFSET);
                m_stDataTypeList[i1].m_usArrayType = BitConverter.ToUInt16(m_VARData, DataTypeInfo + VAR_DATA_TYPE_ARRAY_TYPE_OFFSET);
                m_stDataTypeList[i1].m_usDataTypeSize = BitConverter.ToUInt16(m_VARData, DataTypeInfo + VAR_DATA_TYPE_SIZE_OFFSET);

                // SubItem
                if ((m_stDataTypeList[i1].m_usArraySize == 0) && (SubItemsInfo > 0))
                {
                    // Only non-array types with a positive count own sub item records. Array types
                    // carry their lower bound in the same slot and own none, which is why the
                    // array size is tested first. The bounds check covers only this type's
                    // records, starting at the running pointer.
                    if ((long)SubItemInfo + ((long)SubItemsInfo * VAR_DATA_TYPE_SUB_ITEM_SIZE) > m_VARData.Length)
                    {
                        /* Invalid file. */
                        return false;
                    }

                    // Structure
                    m_stDataTypeList[i1].m_stSubItems = new VARSubItem[SubItemsInfo];
                    // Each structure takes the next SubItemsInfo records, so the file's records
                    // must appear in the same order as their owning types.
                    for (int i2 = 0; i2 < SubItemsInfo; i2++)
                    {
                        // Data type
                        string strDataType = "";
                        m_stDataTypeList[i1].m_stSubItems[i2].m_usDataType = BitConverter.ToUInt16(m_VARData, SubItemInfo + VAR_SUB_ITEM_DATA_TYPE_OFFSET);
                        m_stDataTypeList[i1].m_stSubItems[i2].m_usWordOffset = BitConverter.ToUInt16(m_VARData, SubItemInfo + VAR_SUB_ITEM_WORD_OFFSET_OFFSET);
                        m_stDataTypeList[i1].m_stSubItems[i2].m_usBitOffset = BitConverter.ToUInt16(m_VARData, SubItemInfo + VAR_SUB_ITEM_BIT_OFFSET_OFFSET);

                        // Sub item names also stop at a zero char or after 30 chars.
                        for (int i3 = 0; i3 < VAR_DATA_TYPE_NAME_MAX; i3++)
                        {
                            ch = BitConverter.ToChar(m_VARData, SubItemInfo + VAR_SUB_ITEM_NAME_OFFSET + (i3 * 2));
                            if (ch == '\0')
                            {
                                break;
                            }
                            strDataType += ch.ToString();
                        }

                        m_stDataTypeList[i1].m_stSubItems[i2].m_strName = strDataType;
                        SubItemInfo += VAR_DATA_TYPE_SUB_ITEM_SIZE;
                    }
                }
                // Fixed stride of 70 bytes to the next data type record, whether or not sub items
                // were read.
                DataTypeInfo += VAR_DATA_TYPE_SIZE;
            }

            // Get Entries
            m_VAREntryList = new VAREntry[m_VAREntryCount];
            // Each entry is decoded by GetVAREntry, which depends on m_VAREntryBase and
            // m_VAREntryCount as set above; the first entry that fails makes Initialize return
            // false.
            for (int i1 = 0; i1 < m_VAREntryCount; i1++)
            {
                VAREntry TempVAREntry;
                if (GetVAREntry(i1, out TempVAREntry))
                {
                    m_VAREntryList[i1].m_usDeviceCode = TempVAREntry.m_usDeviceCode;
                    m_VAREntryList[i1].m_usDataType = TempVAREntry.m_usDataType;
                    m_VAREntryList[i1].m_ulAddress = TempVAREntry.m_ulAddress;
                    m_VAREntryList[i1].m_usWorkSheet = TempVAREntry.m_usWorkSheet;
                    m_VAREntryList[i1].m_ulVarNameOffset = TempVAREntry.m_ulVarNameOffset;
                    m_VAREntryList[i1].m_usVarNameLength = TempVAREntry.m_usVarNameLength;
                    m_VAREntryList[i1].m_strVarName = TempVAREntry.m_strVarName;
                    m_VAREntryList[i1].m_ulCommentOffset = TempVAREntry.m_ulCommentOffset;
                    m_VAREntryList[i1].m_usCommentLength = TempVAREntry.m_usCommentLength;
                    m_VAREntryList[i1].m_strComment = TempVAREntry.m_strComment;
                    m_VAREntryList[i1].m_ucDeviceType = TempVAREntry.m_ucDeviceType;
                    m_VAREntryList[i1].m_ucBitPosition = TempVAREntry.m_ucBitPosition;
                }
                else
                {
                    /* Invalid file. */
                    return false;
                }
            }

            // DataType Hashtable is Completed
            m_StandardDataTypesCount = m_strStandardDataTypes.Length;

            // m_StandardDataTypesCount is set only just before this return. Until an Initialize
            // call succeeds it stays 0, and AddDataType, DeleteDataType and SaveVARFile use it as
            // the boundary of the built-in indices.
            return true;
        }

        /// <summary>
        /// Decodes one 24-byte entry and its name and comment from the loaded buffer; Index must
        /// lie in 0 to m_VAREntryCount - 1. The string region starts right after the last entry,
        /// and the pointers are relative to it. With entries at 842 and 5 entries, strings start at
        /// 842 + 5*24 = 962, so a name pointer of 4 and length 3 reads bytes 966 to 971.
        /// </summary>
        public bool GetVAREntry(int Index, out VAREntry stVAREntry)
        {
            // Preset outbound values to bad values, these will be used in the event of a failure
            stVAREntry.m_usDeviceCode = 0;
            stVAREntry.m_usDataType = 0;
            stVAREntry.m_ulAddress = 0;
            stVAREntry.m_usWorkSheet = 0;
            stVAREntry.m_ulVarNameOffset = 0;
            stVAREntry.m_usVarNameLength = 0;
            stVAREntry.m_strVarName = "";
            stVAREntry.m_ulCommentOffset = 0;
            stVAREntry.m_usCommentLength = 0;
            stVAREntry.m_strComment = "";
            stVAREntry.m_ucDeviceType = 128;
            stVAREntry.m_ucBitPosition = 0;

            // This early return is the only path that hands back the presets above, including
            // device type 128 and empty strings.
            if (Index < 0 || Index >= m_VAREntryCount)
            {
                return false;
            }

            // Replaces the presets with default values. A failure after this point returns zeros,
            // device type 0 and null strings, and a zero name or comment length also leaves that
            // string null, since nothing is appended.
            stVAREntry = new VAREntry();
            int nEntryOffset = m_VAREntryBase + (Index * VAR_ENTRY_SIZE);
            int nStringOffset = m_VAREntryBase + (VAR_ENTRY_SIZE * m_VAREntryCount);

            if ((long)nEntryOffset + VAR_ENTRY_SIZE > m_VARData.Length)
            {
                return false;
            }

            // Get Entry Information
            stVAREntry.m_usDeviceCode = BitConverter.ToUInt16(m_VARData, nEntryOffset + VAR_ENTRY_DEVICE_CODE_OFFSET);
            stVAREntry.m_usDataType = BitConverter.ToUInt16(m_VARData, nEntryOffset + VAR_ENTRY_DATA_TYPE_OFFSET);
            stVAREntry.m_ulAddress = BitConverter.ToUInt32(m_VARData, nEntryOffset + VAR_ENTRY_ADDRESS_OFFSET);
            stVAREntry.m_usWorkSheet = BitConverter.ToUInt16(m_VARData, nEntryOffset + VAR_ENTRY_WORKSHEET_ID_OFFSET);
            stVAREntry.m_usVarNameLength = BitConverter.ToUInt16(m_VARData, nEntryOffset + VAR_ENTRY_VAR_LENGTH_OFFSET);
            stVAREntry.m_ulVarNameOffset = BitConverter.ToUInt32(m_VARData, nEntryOffset + VAR_ENTRY_VAR_POINTER_OFFSET);
            stVAREntry.m_usCommentLength = BitConverter.ToUInt16(m_VARData, nEntryOffset + VAR_ENTRY_COMMENT_LENGTH_OFFSET);
            stVAREntry.m_ulCommentOffset = BitConverter.ToUInt32(m_VARData, nEntryOffset + VAR_ENTRY_COMMENT_POINTER_OFFSET);
            stVAREntry.m_ucDeviceType = m_VARData[nEntryOffset + VAR_ENTRY_DEVICE_TYPE_OFFSET];
            stVAREntry.m_ucBitPosition = m_VARData[nEntryOffset + VAR_ENTRY_BIT_POS_OFFSET];

            // Both strings are checked against the buffer end in long arithmetic before any char
            // is read, with lengths doubled for two bytes per char, so a pointer near the uint
            // maximum fails here instead of wrapping.
            if ((long)nStringOffset + (long)stVAREntry.m_ulVarNameOffset + ((long)stVAREntry.m_usVarNameLength * 2) > m_VARData.Length ||
                (long)nStringOffset + (long)stVAREntry.m_ulCommentOffset + ((long)stVAREntry.m_usCommentLength * 2) > m_VARData.Length)
            {
                return false;
            }

            // Set variable name
            char ch;
            // Chars are appended one at a time with no terminator test; the stored length alone
            // sets how many are read.
            for (int i = 0; i < stVAREntry.m_usVarNameLength; i++)
            {
                ch = BitConverter.ToChar(m_VARData, nStringOffset + (int)stVAREntry.m_ulVarNameOffset + (i * 2));
                stVAREntry.m_strVarName += ch.ToString();
            }

            // Set comment
            for (int i = 0; i < stVAREntry.m_usCommentLength; i++)
            {
                ch = BitConverter.ToChar(m_VARData, nStringOffset + (int)stVAREntry.m_ulCommentOffset + (i * 2));
                stVAREntry.m_strComment += ch.ToString();
            }

            return true;
        }

        /// <summary>
        /// Create a blank .VAR file for download
        /// </summary>
        public bool CreateVARFile(ushort usModel, string strName, ushort usCounter, out byte[] byFileData)
        {
            // Builds a header-only file that does not touch any loaded state: 80 bytes, all four
            // counts zero and a size field of 80 - 72 = 8. The name is written as UTF-16 from byte
            // 4, and slots past its end stay zero.
            ushort usWorksheetCount = 0;
            ushort usDataTypeCount = 0;
            ushort usSubItemCount = 0;
            ushort usEntryCount = 0;
            char[] chFilename = strName.ToCharArray();

            uint ulTotalDataSize = VAR_HEADER_SIZE;

            byFileData = new byte[ulTotalDataSize];

            // Write out the variable file header.
            BitConverter.GetBytes(usModel).CopyTo(byFileData, VAR_HEADER_MODEL_OFFSET);
            BitConverter.GetBytes(usCounter).CopyTo(byFileData, VAR_HEADER_COUNTER_OFFSET);

            // Variable File Name : 32 char-s (64bytes) 
            int nIndex;
            // Clears the 64-byte name field, bytes 4 to 67.
            for (nIndex = VAR_HEADER_NAME_OFFSET; nIndex < VAR_HEADER_SIZE_OFFSET; nIndex++)
            {
                byFileData[nIndex] = 0;
            }
            for (nIndex = 0; nIndex < chFilename.Length; nIndex++)
            {
                ushort usCh = chFilename[nIndex];
                BitConverter.GetBytes(usCh).CopyTo(byFileData, VAR_HEADER_NAME_OFFSET + (nIndex * 2));
            }

            // VAR_HEADER_SIZE_OFFSET + 4 is 72, the same amount SaveVARFile subtracts.
            BitConverter.GetBytes(ulTotalDataSize - (VAR_HEADER_SIZE_OFFSET + 4)).CopyTo(byFileData, VAR_HEADER_SIZE_OFFSET);
            BitConverter.GetBytes(usWorksheetCount).CopyTo(byFileData, VAR_HEADER_WORKSHEET_COUNT_OFFSET);
            BitConverter.GetBytes(usDataTypeCount).CopyTo(byFileData, VAR_HEADER_DATA_COUNT_OFFSET);
            BitConverter.GetBytes(usSubItemCount).CopyTo(byFileData, VAR_HEADER_SUBITEM_COUNT_OFFSET);
            BitConverter.GetBytes(usEntryCount).CopyTo(byFileData, VAR_HEADER_ENTRY_COUNT_OFFSET);

            return true;
        }

        /// <summary>
        /// Save the .VAR file
        /// </summary>
        /// <param name="VAREntryList">Array or entries to write to file</param>
        public bool SaveVARFile(VAREntry[] VAREntryList)
        {
            // Variable check
            m_VAREntryCount = VAREntryList.Length;

            // Serialises the in-memory worksheets and user data types together with the given
            // entries into a new buffer and passes it to the EXT file for the same model.
            // m_VAREntryCount takes the new entry count first. Device codes come from each entry's
            // position in the array, not from its m_usDeviceCode.
            byte[] byVARData;

            // Sizes
            ushort usEntryCount = (ushort)m_VAREntryCount;
            ushort usWorksheetCount = (ushort)m_stWorkSheetList.Length;
            // Built-in types are never written: with 16 types in the list the header records 3.
            ushort usDataTypeCount = (ushort)(m_stDataTypeList.Length - m_StandardDataTypesCount);
            ushort usSubItemCount = 0;
            ushort usOffsetCounter = 0;

            // usSubItemCount : All array-data-types are NOT included.
            for (int i = m_StandardDataTypesCount; i < m_stDataTypeList.Length; i++)
            {
                // Adds up only structure types. Array types carry a lower bound in this slot and
                // write no sub item records, so counting them would make the header promise
                // records that are not there and shift where Initialize looks for the entries.
                if ((m_stDataTypeList[i].m_usArraySize == 0) && (m_stDataTypeList[i].m_sSubItemsInfo > 0))
                {
                    usSubItemCount = (ushort)(usSubItemCount + m_stDataTypeList[i].m_sSubItemsInfo);
                }
            }

            // Length of each string Variable
            ushort[] usVarLength = new ushort[m_VAREntryCount];
            ushort[] usCmtLength = new ushort[m_VAREntryCount];
            uint ulStringsSize = 0;

            for (int i = 0; i < m_VAREntryCount; i++)
            {
                // Lengths are in chars and cast to ushort to fit the entry's length fields. A null
                // comment is replaced by an empty string in the caller's array, so the write loop
                // below can read it.
                usVarLength[i] = (ushort)(VAREntryList[i].m_strVarName.Length);

                if (VAREntryList[i].m_strComment != null)
                {
                    usCmtLength[i] = (ushort)(VAREntryList[i].m_strComment.Length);
                }
                else
                {
                    usCmtLength[i] = 0;
                    VAREntryList[i].m_strComment = "";
                }

                // Count the total size of : String Variables.(2byte/1char)
                ulStringsSize += (uint)((usVarLength[i] * 2) + (usCmtLength[i] * 2));
            }

            // Size of Header without Strings
            uint ulWorkSheetsSize = (uint)(usWorksheetCount * VAR_WORKSHEET_SIZE);
            // These section sizes match what Initialize derives: 3 user types and 4 sub items give
            // 3*70 + 4*66 = 474 bytes.
            uint ulDataTypesSize = (uint)((usDataTypeCount * VAR_DATA_TYPE_SIZE) + (usSubItemCount * VAR_DATA_TYPE_SUB_ITEM_SIZE));
            uint ulEntrysSize = (uint)(VAR_ENTRY_SIZE * m_VAREntryCount);

            // Size of Header File Without Strings 
            uint ulHeadersSize = (uint)(VAR_HEADER_SIZE + VAR_HEADER_BASE +
                ulWorkSheetsSize + ulDataTypesSize + ulEntrysSize);

            // Size of Header File with Padding
            uint ulTotalDataSize = ulHeadersSize + ulStringsSize;
            // Rounds up to a multiple of four: 1234 becomes 1236, and the added bytes stay zero.
            if ((ulTotalDataSize % 4) != 0)
            {
                ulTotalDataSize = ulTotalDataSize + (4 - (ulTotalDataSize % 4));
            }

            // The EXT file object decides whether this size fits the model. If it does not, a
            // message box is shown and nothing is stored.
            if (!m_EXTFile.CheckEXTFileSize(m_usModel, ulTotalDataSize))
            {
                // File size is bigger than Command Block!!
                MessageBox.Show(m_rmString.GetString("VAR_MSG_FILE_SIZE"),
                    m_rmString.GetString("VAR_TITLE_FILE_SAVE_ERROR"));
                return false;
            }

            // A fresh all-zero buffer, so name slots past each string's end and the padding read
            // back as zero.
            byVARData = new byte[ulTotalDataSize];

            // Write out the variable file header.
            BitConverter.GetBytes(m_usModel).CopyTo(byVARData, VAR_HEADER_MODEL_OFFSET);
            BitConverter.GetBytes(m_usCounter).CopyTo(byVARData, VAR_HEADER_COUNTER_OFFSET);

            // Save Variable File Name
            for (int i = 0; i < m_chVARFileName.Length; i++)
            {
                ushort usCh = m_chVARFileName[i];
                BitConverter.GetBytes(usCh).CopyTo(byVARData, VAR_HEADER_NAME_OFFSET + (i * 2));
            }

            // The size field counts the bytes after itself, total minus 72.
            BitConverter.GetBytes(ulTotalDataSize - 72).CopyTo(byVARData, VAR_HEADER_SIZE_OFFSET);
            BitConverter.GetBytes(usWorksheetCount).CopyTo(byVARData, VAR_HEADER_WORKSHEET_COUNT_OFFSET);
            BitConverter.GetBytes(usDataTypeCount).CopyTo(byVARData, VAR_HEADER_DATA_COUNT_OFFSET);
            BitConverter.GetBytes(usSubItemCount).CopyTo(byVARData, VAR_HEADER_SUBITEM_COUNT_OFFSET);
            BitConverter.GetBytes(usEntryCount).CopyTo(byVARData, VAR_HEADER_ENTRY_COUNT_OFFSET);

            // Worksheet
            int WorkSheetEntry = VAR_HEADER_SIZE + VAR_HEADER_BASE;
            // Only each string's chars are copied. Because the buffer starts zeroed, a shorter
            // name is followed by zero slots, which Initialize treats as its end.
            for (int i = 0; i < usWorksheetCount; i++)
            {
                char[] temp;

                // Configuration
                temp = m_stWorkSheetList[i].m_strConfigurationName.ToCharArray();
                for (int j = 0; j < temp.Length; j++)
                {
                    ushort usTemp = temp[j];
                    BitConverter.GetBytes(usTemp).CopyTo(byVARData, WorkSheetEntry + VAR_WORKSHEET_CONFIG_OFFSET + (j * 2));
                }

                // Resource
                temp = m_stWorkSheetList[i].m_strResourceName.ToCharArray();
                for (int j = 0; j < temp.Length; j++)
                {
                    ushort usTemp = temp[j];
                    BitConverter.GetBytes(usTemp).CopyTo(byVARData, WorkSheetEntry + VAR_WORKSHEET_RESOURCE_OFFSET + (j * 2));
                }

                // Worksheet
                temp = m_stWorkSheetList[i].m_strWorkSheetName.ToCharArray();
                for (int j = 0; j < temp.Length; j++)
                {
                    ushort usTemp = temp[j];
                    BitConverter.GetBytes(usTemp).CopyTo(byVARData, WorkSheetEntry + (j * 2));
                }

                // The same cursor runs on into the data type, sub item and entry sections, so each
                // lands where Initialize will compute it from the counts.
                WorkSheetEntry += VAR_WORKSHEET_SIZE;
            }

            // DataType : All array-data-types are NOT included.
            for (int i = m_StandardDataTypesCount; i < m_stDataTypeList.Length; i++)
            {
                char[] temp;
                short SubItemsInfo;
                int DataTypeNum;

                // Number of ThisSubItems & Index Number of SubItem
                SubItemsInfo = m_stDataTypeList[i].m_sSubItemsInfo;
                // For an array type this slot receives the lower bound that AddDataType stored
                // there.
                BitConverter.GetBytes(SubItemsInfo).CopyTo(byVARData, WorkSheetEntry + VAR_DATA_THIS_SUB_ITEM_COUNT_OFFSET);
                // The first-sub-item index is rebuilt as a running total that advances only for
                // non-array types. A structure with 2 sub items gets 0; an array after it gets 2;
                // a following structure with 3 also gets 2, and the total becomes 5.
                BitConverter.GetBytes(usOffsetCounter).CopyTo(byVARData, WorkSheetEntry + VAR_DATA_SUB_ITEM_LIST_INDEX_OFFSET);
                if (m_stDataTypeList[i].m_usArraySize == 0)
                {
                    usOffsetCounter = (ushort)(usOffsetCounter + SubItemsInfo);
                }

                // DataType Name
                temp = m_stDataTypeList[i].m_strName.ToCharArray();
                for (DataTypeNum = 0; DataTypeNum < temp.Length; DataTypeNum++)
                {
                    // Name chars go out through the char overload of GetBytes, two bytes each.
                    BitConverter.GetBytes(temp[DataTypeNum]).CopyTo(byVARData, WorkSheetEntry + VAR_DATA_TYPE_NAME_OFFSET + (DataTypeNum * 2));
                }

                // DataType Array Size
                BitConverter.GetBytes(m_stDataTypeList[i].m_usArraySize).CopyTo(byVARData, WorkSheetEntry + VAR_DATA_TYPE_ARRAY_SIZE_OFFSET);

                // DataType Array Type
                BitConverter.GetBytes(m_stDataTypeList[i].m_usArrayType).CopyTo(byVARData, WorkSheetEntry + VAR_DATA_TYPE_ARRAY_TYPE_OFFSET);

                // DataType Size
                BitConverter.GetBytes(m_stDataTypeList[i].m_usDataTypeSize).CopyTo(byVARData, WorkSheetEntry + VAR_DATA_TYPE_SIZE_OFFSET);

                WorkSheetEntry += VAR_DATA_TYPE_SIZE;
            }

            // Save Offsets
            for (int i = m_StandardDataTypesCount; i < m_stDataTypeList.Length; i++)
            {
                // Number of SubItems
                short SubItemsInfo = m_stDataTypeList[i].m_sSubItemsInfo;

                // Is this an array?  If yes then write nothing
                // Are SubItems exist.
                if ((m_stDataTypeList[i].m_usArraySize == 0) && (SubItemsInfo > 0))
                {
                    // Sub item records are written in data type order. This matches both the
                    // sequential read in Initialize and the running index written above.
                    for (int x = 0; x < SubItemsInfo; x++)
                    {
                        char[] temp;
                        int DataTypeNum;

                        // Save SubItmes
                        BitConverter.GetBytes(m_stDataTypeList[i].m_stSubItems[x].m_usDataType).CopyTo(byVARData, WorkSheetEntry + VAR_SUB_ITEM_DATA_TYPE_OFFSET);

                        BitConverter.GetBytes(m_stDataTypeList[i].m_stSubItems[x].m_usWordOffset).CopyTo(byVARData, WorkSheetEntry + VAR_SUB_ITEM_WORD_OFFSET_OFFSET);

                        BitConverter.GetBytes(m_stDataTypeList[i].m_stSubItems[x].m_usBitOffset).CopyTo(byVARData, WorkSheetEntry + VAR_SUB_ITEM_BIT_OFFSET_OFFSET);

                        temp = m_stDataTypeList[i].m_stSubItems[x].m_strName.ToCharArray();
                        for (DataTypeNum = 0; DataTypeNum < temp.Length; DataTypeNum++)
                        {
                            BitConverter.GetBytes(temp[DataTypeNum]).CopyTo(byVARData, WorkSheetEntry + VAR_SUB_ITEM_NAME_OFFSET + (DataTypeNum * 2));
                        }

                        WorkSheetEntry += VAR_DATA_TYPE_SUB_ITEM_SIZE;
                    }
                }
            }

            // Save Entries
            int EntryBuffer = WorkSheetEntry + (VAR_ENTRY_SIZE * m_VAREntryCount);
            // EntryBuffer is the absolute write position in the string region just past the entry
            // table, and ulStrBufferOffset is the same position relative to that region's start.
            // Both advance 2 bytes per char, so they stay in step. For entry 0 with name "AB" and
            // comment "X", the name pointer is 0, the comment pointer 4, and the next name pointer
            // 6.
            uint ulStrBufferOffset = 0;

            // Each device code is rebuilt from the entry's position, index ORed with 0x8000, so
            // reordering the array renumbers the codes.
            for (int i1 = 0; i1 < m_VAREntryCount; i1++)
            {
                // Save ID, DataType and Address
                BitConverter.GetBytes(MakeDeviceCode(i1)).CopyTo(byVARData, WorkSheetEntry + VAR_ENTRY_DEVICE_CODE_OFFSET);
                BitConverter.GetBytes(VAREntryList[i1].m_usDataType).CopyTo(byVARData, WorkSheetEntry + VAR_ENTRY_DATA_TYPE_OFFSET);
                BitConverter.GetBytes(VAREntryList[i1].m_ulAddress).CopyTo(byVARData, WorkSheetEntry + VAR_ENTRY_ADDRESS_OFFSET);

                // Data save to string region (UTF-16 Little Endian 2byte/1char)
                BitConverter.GetBytes(ulStrBufferOffset).CopyTo(byVARData, WorkSheetEntry + VAR_ENTRY_VAR_POINTER_OFFSET);
                BitConverter.GetBytes(usVarLength[i1]).CopyTo(byVARData, WorkSheetEntry + VAR_ENTRY_VAR_LENGTH_OFFSET);

                // Save Variable
                char[] chBuffer1 = VAREntryList[i1].m_strVarName.ToCharArray();
                foreach (char ch in chBuffer1)
                {
                    BitConverter.GetBytes(ch).CopyTo(byVARData, EntryBuffer);
                    EntryBuffer = EntryBuffer + 2;
                    ulStrBufferOffset = ulStrBufferOffset + 2;
                }
                // End Save Variable

                // Save WorkSheet and Comments
                BitConverter.GetBytes(VAREntryList[i1].m_usWorkSheet).CopyTo(byVARData, WorkSheetEntry + VAR_ENTRY_WORKSHEET_ID_OFFSET);
                // The comment pointer is taken after the name's chars were added, so each comment
                // directly follows its own name in the string region.
                BitConverter.GetBytes(ulStrBufferOffset).CopyTo(byVARData, WorkSheetEntry + VAR_ENTRY_COMMENT_POINTER_OFFSET);
                BitConverter.GetBytes(usCmtLength[i1]).CopyTo(byVARData, WorkSheetEntry + VAR_ENTRY_COMMENT_LENGTH_OFFSET);

                // Save Comment
                char[] chBuffer2 = VAREntryList[i1].m_strComment.ToCharArray();
                foreach (char ch in chBuffer2)
                {
                    BitConverter.GetBytes(ch).CopyTo(byVARData, EntryBuffer);
                    EntryBuffer = EntryBuffer + 2;
                    ulStrBufferOffset = ulStrBufferOffset + 2;
                }
                // End Save Comment

                // Save Required Information
                byVARData[WorkSheetEntry + VAR_ENTRY_DEVICE_TYPE_OFFSET] = VAREntryList[i1].m_ucDeviceType;
                byVARData[WorkSheetEntry + VAR_ENTRY_BIT_POS_OFFSET] = VAREntryList[i1].m_ucBitPosition;

                WorkSheetEntry += VAR_ENTRY_SIZE;
            }

            // The EXT file object receives the new buffer; m_VARData still holds the bytes
            // Initialize read.
            m_EXTFile.SetExtFileData(m_usModel, byVARData);

            return true;
        }

        /// <summary>
        /// Sets the top bit on the entry index, so index 5 gives 0x8005.
        /// </summary>
        private ushort MakeDeviceCode(int EntryID)
        {
            return (ushort)(EntryID | PRIVATO_VAR_VARIABLE_MASK);
        }

        /// <summary>
        /// Add a data type entry - backward compatible for other classes
        /// </summary>
        public bool AddDataType(bool bArray,string[] strDataType, out bool bDataTypeModified, out int NewDataTypeIndex)
        {
            // Delegates with dialogs on; the error text is discarded and only the bool reaches the
            // caller.
            string strError;

            // By default verbose errors are on for backwards compatibility
            return AddDataType(bArray, strDataType, out bDataTypeModified, out NewDataTypeIndex, true, out strError);
            
        }

        /// <summary>
        /// Adds a data type
        /// </summary>
        /// <param name="bArray">Indicate whether this is an array</param>
        /// <param name="strDataType">Data type information</param>
        /// <param name="bDataTypeModified">Flag indicating whether the data type list was modified</param>
        /// <param name="NewDataTypeIndex">Index of new data type</param>
        /// <returns>If TRUE, no errors encountered</returns>
        public bool AddDataType(bool bArray, string[] strDataType, out bool bDataTypeModified, out int NewDataTypeIndex, bool bShowErrors, out string strError)
        {
            // strDataType holds a name followed either by pairs of sub item name and type name,
            // or, for an array, by lower bound, upper bound and element type name. Members change
            // only in the final block, so any false return before it leaves the list, hashtable
            // and count as they were. A new type is appended at index m_DataTypeCount; an existing
            // user type with the same name is overwritten in place, after a Yes/No prompt when
            // dialogs are on.
            strError = "";

            // Preset outbound values, these will be used in the event of a failure
            // New size of the data type list
            int nNewDataTypeCount;

            bDataTypeModified = false;
            NewDataTypeIndex = m_DataTypeCount;
            nNewDataTypeCount = (m_DataTypeCount + 1);

            // An array needs name, lower bound, upper bound and element type (4 items); a
            // structure needs a name and at least one name/type pair (3 items).
            if (strDataType.Length < (bArray ? 4 : 3))
            {
                if (bShowErrors)
                {
                    MessageBox.Show(m_rmString.GetString("VAR_MSG_STRUCTURE_FORMAT"),
                        m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                }

                strError = m_rmString.GetString("VAR_MSG_STRUCTURE_FORMAT");
                    
                return false;
            }

            // A standard type is built in and never saved, so its name cannot be taken either.
            if (!IsValidVarName(strDataType[0]) ||
                (m_TblDataTypes.ContainsKey(strDataType[0]) && (int)m_TblDataTypes[strDataType[0]] < m_StandardDataTypesCount))
            {
                // An invalid name and a name taken by a built-in type both produce the
                // illegal-name message.
                if (bShowErrors)
                {
                    MessageBox.Show(m_rmString.GetString("VAR_MSG_ILLEGAL_VAR_NAME"),
                        m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                }
                strError = m_rmString.GetString("VAR_MSG_ILLEGAL_VAR_NAME");
                return false;
            }

            // If data type already exists then overwrite, otherwise add the new data type.
            if (m_TblDataTypes.ContainsKey(strDataType[0]))
            {
                // Answering No returns false with strError still empty and no error message, which
                // lets a caller tell a user abort from a validation failure.
                if (bShowErrors)
                {
                    string strMessage = strDataType[0] + "\n" +
                        m_rmString.GetString("VAR_MSG_STRUCTURE_EXISTS");

                    DialogResult dr = MessageBox.Show(strMessage,
                        m_rmString.GetString("VAR_TITLE_STRUCTURE_WARNING"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                    if (dr == DialogResult.Yes)
                    {
                        // Overwrite hashtable
                        NewDataTypeIndex = (int)m_TblDataTypes[strDataType[0]];

                        // Overwriting keeps the list length, so the working copy below is the same
                        // size as the current list.
                        nNewDataTypeCount = (m_DataTypeCount);
                        bDataTypeModified = true;
                    }
                    else
                    {
                        // User aborted
                        return false;
                    }
                }
                else // No dialog option, overwrite silently
                {
                    NewDataTypeIndex = (int)m_TblDataTypes[strDataType[0]];

                    nNewDataTypeCount = (m_DataTypeCount);
                    bDataTypeModified = true;
                }

            }
            else // Valid variable name and not an existing data type
            {
                // bDataTypeModified is reported true as soon as the name is accepted, even if a
                // later check fails and nothing is stored.
                bDataTypeModified = true;
            }

            // Number of SubItems
            int nSubItems = 0;
            

            // Not arrays
            if (!bArray)
            {
                // Counts the pairs after the name: 5 items give (5 - 1) / 2 = 2 sub items, and
                // integer division ignores a trailing unpaired item. Arrays keep 0 here, so their
                // sub item array is empty.
                nSubItems = (strDataType.Length - 1) / 2;
            }

            // A working copy that has one extra slot at NewDataTypeIndex for a new type. The
            // target slot is cleared before it is filled, so an overwritten type keeps nothing of
            // its old definition.
            VARDataType[] stTempDataTypeList = new VARDataType[nNewDataTypeCount];
            m_stDataTypeList.CopyTo(stTempDataTypeList, 0);

            stTempDataTypeList[NewDataTypeIndex].m_strName = "";
            stTempDataTypeList[NewDataTypeIndex].m_stSubItems = null;
            stTempDataTypeList[NewDataTypeIndex].m_usArraySize = 0;
            stTempDataTypeList[NewDataTypeIndex].m_usArrayType = 0;
            stTempDataTypeList[NewDataTypeIndex].m_usDataTypeSize = 0;
            stTempDataTypeList[NewDataTypeIndex].m_usSubItemListIndex = 0;
            stTempDataTypeList[NewDataTypeIndex].m_sSubItemsInfo = 0;

            stTempDataTypeList[NewDataTypeIndex].m_strName = strDataType[0];
            stTempDataTypeList[NewDataTypeIndex].m_stSubItems = new VARSubItem[nSubItems];

            decimal decSize = 0;

            if (bArray)
            {
                // For arrays, the fourth item names the element type.
                string strIndexType = strDataType[3];

                // Valid indexed data type?
                if (!m_TblDataTypes.ContainsKey(strIndexType))
                {
                    if (bShowErrors)
                    {
                        MessageBox.Show(m_rmString.GetString("VAR_MSG_STRUCTURE_DATA_TYPE"),
                            m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                    }

                    strError = m_rmString.GetString("VAR_MSG_STRUCTURE_DATA_TYPE");
                    return false;
                }
                
                // Check data type
                if (!IsValidSubElementDataType(strDataType[0], strIndexType))
                {
                    // Rejects an element type that is, or contains anywhere in its nesting, the
                    // type being defined.
                    if (bShowErrors)
                    {
                        MessageBox.Show(m_rmString.GetString("VAR_MSG_STRUCTURE_RECURSION"),
                            m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                    }

                    strError = m_rmString.GetString("VAR_MSG_STRUCTURE_RECURSION");
                    return false;
                }

                // The element type is stored as its list index, taken from the hashtable.
                stTempDataTypeList[NewDataTypeIndex].m_usArrayType = (ushort)(int)m_TblDataTypes[strIndexType];

                // Arrays of strings not supported
                if (stTempDataTypeList[NewDataTypeIndex].m_usArrayType == (int)DRV_PRIVATO_VAR_DATA_TYPES.PRIVATO_VAR_DATA_TYPE_STRING)
                {
                    if (bShowErrors)
                    {
                        MessageBox.Show(m_rmString.GetString("VAR_MSG_STRUCTURE_STRING"),
                            m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                    }

                    strError = m_rmString.GetString("VAR_MSG_STRUCTURE_STRING");
                    return false;
                }

                int Min, Max;

                // Range
                try
                {
                    Min = Int32.Parse(strDataType[1]);
                    Max = Int32.Parse(strDataType[2]);
                }
                catch
                {
                    // Unparsable bounds fall back to -32768 and 32767. That gives a dimension of
                    // 65536, which the range check below rejects, so bad text ends in the
                    // dimension error.
                    Min = -32768;
                    Max = 32767;
                }

                // Both bounds are inclusive: -5 to 4 gives 10 elements. The limit of 32768 still
                // admits a full span such as 0 to 32767.
                int Dimension = (Max - Min) + 1;

                // Illegal array range
                if (Min < -32768 || Min > 32767 ||
                    Max < -32768 || Max > 32767 ||
                    Dimension <= 0 || Dimension > 32768)
                {
                    if (bShowErrors)
                    {
                        MessageBox.Show(m_rmString.GetString("VAR_MSG_STRUCTURE_DIMENSION"),
                            m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                    }

                    strError = m_rmString.GetString("VAR_MSG_STRUCTURE_DIMENSION");
                    return false;
                }

                // For arrays the lower bound goes into nSubItems and from there into
                // m_sSubItemsInfo, the slot structures use for their sub item count.
                nSubItems = (short)Min;
                stTempDataTypeList[NewDataTypeIndex].m_usArraySize = (ushort)Dimension;

                // BOOL arrays are sized in 16-element units, rounded up: 20 elements give (20 >>
                // 4) = 1, plus 1 for the remainder of 4, for a size of 2. Other element types
                // multiply the element size by the count, so 10 DINTs give 2 * 10 = 20.
                if (stTempDataTypeList[NewDataTypeIndex].m_usArrayType == (ushort)DRV_PRIVATO_VAR_DATA_TYPES.PRIVATO_VAR_DATA_TYPE_BOOL)
                {
                    decSize = ((stTempDataTypeList[NewDataTypeIndex].m_usArraySize & 0xFFF0) >> 4);
                    if (((stTempDataTypeList[NewDataTypeIndex].m_usArraySize) % 16) != 0)
                    {
                        decSize = decSize + 1;
                    }
                }
                else
                {
                    // The element size comes from the current list, not the working copy.
                    decSize = m_stDataTypeList[stTempDataTypeList[NewDataTypeIndex].m_usArrayType].m_usDataTypeSize * stTempDataTypeList[NewDataTypeIndex].m_usArraySize;
                }
            }

            // Structures only
            else
            {
                // Pair i1 sits at strDataType[2*i1 + 1] for the name and [2*i1 + 2] for the type.
                // Each sub item name must be valid and unique within this structure; it is
                // compared with the names already filled in for earlier pairs.
                for (int i1 = 0; i1 < nSubItems; i1++)
                {
                    string strIndexType = strDataType[(i1 * 2) + 2];

                    // Valid variable name and this structure?
                    if (!IsValidVarName(strDataType[(i1 * 2) + 1]))
                    {
                        if (bShowErrors)
                        {
                            MessageBox.Show(m_rmString.GetString("VAR_MSG_STRUCTURE_NAME"),
                                m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                        }
                        strError = m_rmString.GetString("VAR_MSG_STRUCTURE_NAME");
                        return false;
                    }

                    // Any duplicate names?
                    for (int i2 = 0; i2 < i1; i2++)
                    {
                        if (stTempDataTypeList[NewDataTypeIndex].m_stSubItems[i2].m_strName == strDataType[(i1 * 2) + 1])
                        {
                            if (bShowErrors)
                            {
                                MessageBox.Show(m_rmString.GetString("VAR_MSG_STRUCTURE_NAME"),
                                    m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                            }

                            strError = m_rmString.GetString("VAR_MSG_STRUCTURE_NAME");
                            return false;
                        }
                    }
                    
                    // Valid data type
                    if (!m_TblDataTypes.ContainsKey(strIndexType))
                    {
                        if (bShowErrors)
                        {
                            MessageBox.Show(m_rmString.GetString("VAR_MSG_STRUCTURE_DATA_TYPE"),
                                m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                        }
                        strError = m_rmString.GetString("VAR_MSG_STRUCTURE_DATA_TYPE");
                        return false;
                    }

                    // Check data type
                    if (!IsValidSubElementDataType(strDataType[0], strIndexType))
                    {
                        if (bShowErrors)
                        {
                            MessageBox.Show(m_rmString.GetString("VAR_MSG_STRUCTURE_RECURSION"),
                                m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                        }
                        strError = m_rmString.GetString("VAR_MSG_STRUCTURE_RECURSION");
                        return false;
                    }

                    stTempDataTypeList[NewDataTypeIndex].m_stSubItems[i1].m_usDataType = (ushort)(int)m_TblDataTypes[strIndexType];

                    // Structure of one element of string data type not supported
                    if (stTempDataTypeList[NewDataTypeIndex].m_stSubItems[i1].m_usDataType == (ushort)DRV_PRIVATO_VAR_DATA_TYPES.PRIVATO_VAR_DATA_TYPE_STRING)
                    {
                        if (bShowErrors)
                        {
                            MessageBox.Show(m_rmString.GetString("VAR_MSG_STRUCTURE_STRING"),
                                m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                        }
                        strError = m_rmString.GetString("VAR_MSG_STRUCTURE_STRING");
                        return false;
                    }

                    // Offsets are placeholders here; CalculateDataTypeOffsets computes them for
                    // all sub items together.
                    stTempDataTypeList[NewDataTypeIndex].m_stSubItems[i1].m_strName = strDataType[(i1 * 2) + 1];
                    stTempDataTypeList[NewDataTypeIndex].m_stSubItems[i1].m_usWordOffset = 0;
                    stTempDataTypeList[NewDataTypeIndex].m_stSubItems[i1].m_usBitOffset = 0;
                }

                // The count must be set before the call, because CalculateDataTypeOffsets returns
                // 0 for a type with no sub items or a nonzero array size.
                stTempDataTypeList[NewDataTypeIndex].m_sSubItemsInfo = (short)nSubItems;
                decSize = CalculateDataTypeOffsets(stTempDataTypeList[NewDataTypeIndex],
                    out stTempDataTypeList[NewDataTypeIndex]);
            }

            // Invalid structure size
            if ((decSize <= 0) || (decSize >= 0xFFFF))
            {
                // A size of zero covers an empty structure; sizes of 0xFFFF and above are rejected
                // because the size is stored as a ushort.
                if (bShowErrors)
                {
                    MessageBox.Show(m_rmString.GetString("VAR_MSG_DATATYPE_SIZE_ERROR"),
                        m_rmString.GetString("VAR_TITLE_STRUCTURE_ERROR"));
                }
                strError = m_rmString.GetString("VAR_MSG_DATATYPE_SIZE_ERROR");
                return false;
            }

            // Success - save the changes
            stTempDataTypeList[NewDataTypeIndex].m_sSubItemsInfo = (short)nSubItems;
            // Commit point: the hashtable entry, the list and the count all change from here on,
            // together.
            stTempDataTypeList[NewDataTypeIndex].m_usDataTypeSize = (ushort)decSize;
            m_TblDataTypes[strDataType[0]] = NewDataTypeIndex;
            m_stDataTypeList = null;
            m_stDataTypeList = (VARDataType[])stTempDataTypeList.Clone();
            m_DataTypeCount = nNewDataTypeCount;
            return true;
        }

        /// <summary>
        /// Calculate data type byte offset
        /// </summary>
        /// <returns>0 if not a structure, size if ok</returns>
        private decimal CalculateDataTypeOffsets(VARDataType stDataTypeIn, out VARDataType stDataType)
        {
            // Lays out a structure's sub items and returns its total size. Items are grouped, not
            // kept in declared order: nested structures first, then items whose base type size is
            // 2 or more, then size 1, then BOOLs packed as bits. For {a BOOL, b DINT, c INT, d
            // BOOL}, b is at 0 (size 2), c at 2, a at word 3 bit 0 and d at word 3 bit 1. The
            // leftover bits round the total up to 4.
            stDataType = stDataTypeIn;
            
            // Only structures (not arrays, with sub items) have offsets
            if ((stDataType.m_usArraySize != 0) || (stDataType.m_sSubItemsInfo == 0))
            { 
                // Returning 0 makes AddDataType reject the definition with the size error.
                return 0; 
            }

            decimal decOffsetBytes = 0;
            // Bits already used in the word at decOffsetBytes, kept below 16 after each BOOL item.
            ushort usOffsetBits = 0;

            // Step - #1 - Structure data types
            for (int i1 = 0; i1 < stDataType.m_stSubItems.Length; i1++)
            {
                // The sub item not an array and has sub items
                if ((m_stDataTypeList[stDataType.m_stSubItems[i1].m_usDataType].m_usArraySize == 0) && (m_stDataTypeList[(stDataType.m_stSubItems[i1].m_usDataType)].m_sSubItemsInfo != 0))
                {
                    // Nested structures are placed first at consecutive offsets, each taking its
                    // full size.
                    stDataType.m_stSubItems[i1].m_usWordOffset = (ushort)decOffsetBytes;
                    stDataType.m_stSubItems[i1].m_usBitOffset = 0;
 
                    decOffsetBytes += m_stDataTypeList[stDataType.m_stSubItems[i1].m_usDataType].m_usDataTypeSize;
                }
            }
            
            // Step - #2 - 2-byte (or larger) data field of user data type
            for (int i1 = 0; i1 < stDataType.m_stSubItems.Length; i1++)
            {
                // Skip sub items that are structures
                if ((m_stDataTypeList[stDataType.m_stSubItems[i1].m_usDataType].m_usArraySize == 0) && (m_stDataTypeList[stDataType.m_stSubItems[i1].m_usDataType].m_sSubItemsInfo > 0))
                {
                    continue;
                }
                // If data type size is 2 words or more (arrays of larger structures come here too)
                if (m_stDataTypeList[GetBaseDataType(stDataType.m_stSubItems[i1].m_usDataType)].m_usDataTypeSize >= 2)
                {
                    // Placement is chosen by the base type, but the offset grows by the sub item's
                    // own size. A DINT array lands here and takes its whole array size; an INT
                    // array has base size 1 and waits for the next step.
                    stDataType.m_stSubItems[i1].m_usWordOffset = (ushort)decOffsetBytes;
                    stDataType.m_stSubItems[i1].m_usBitOffset = 0;

                    // Add the offset by the size
                    decOffsetBytes += m_stDataTypeList[stDataType.m_stSubItems[i1].m_usDataType].m_usDataTypeSize;
                }
            }

            // Step - #3 - 1-byte data of user data type
            for (int i1 = 0; i1 < stDataType.m_stSubItems.Length; i1++)
            {
                // Skip sub items that are structures
                if ((m_stDataTypeList[(stDataType.m_stSubItems[i1].m_usDataType)].m_usArraySize == 0) && (m_stDataTypeList[(stDataType.m_stSubItems[i1].m_usDataType)].m_sSubItemsInfo > 0))
                {
                    continue;
                }
                // If the data type size is one byte.
                if (m_stDataTypeList[GetBaseDataType(stDataType.m_stSubItems[i1].m_usDataType)].m_usDataTypeSize == 1)
                {
                    // Base size 1 covers INT, UINT and WORD and arrays of them. BOOL has size 0 in
                    // the built-in table, so it falls through both this step and the previous one.
                    stDataType.m_stSubItems[i1].m_usWordOffset = (ushort)decOffsetBytes;
                    stDataType.m_stSubItems[i1].m_usBitOffset = 0;

                    // Next available address
                    decOffsetBytes += m_stDataTypeList[stDataType.m_stSubItems[i1].m_usDataType].m_usDataTypeSize;
                }
            }

            // Step - #4 - Bit data type
            for (int i1 = 0; i1 < stDataType.m_stSubItems.Length; i1++)
            {
                // Skip sub items that are structures
                if ((m_stDataTypeList[stDataType.m_stSubItems[i1].m_usDataType].m_usArraySize == 0) && (m_stDataTypeList[stDataType.m_stSubItems[i1].m_usDataType].m_sSubItemsInfo > 0))
                {
                    continue;
                }
                if (GetBaseDataType(stDataType.m_stSubItems[i1].m_usDataType) == (ushort)DRV_PRIVATO_VAR_DATA_TYPES.PRIVATO_VAR_DATA_TYPE_BOOL)
                {
                    // BOOL items and BOOL arrays take one bit per element, starting at the current
                    // bit, and each full 16 bits moves the word offset on by one. With 15 bits
                    // used, a 20-element array makes 35, so the word advances by 2 and 3 bits
                    // remain.
                    stDataType.m_stSubItems[i1].m_usWordOffset = (ushort)decOffsetBytes;
                    stDataType.m_stSubItems[i1].m_usBitOffset = usOffsetBits;

                    // Count the memory areas
                    int nLength = 1;
                    if (m_stDataTypeList[stDataType.m_stSubItems[i1].m_usDataType].m_usArraySize != 0)
                    {
                        nLength += (m_stDataTypeList[stDataType.m_stSubItems[i1].m_usDataType].m_usArraySize - 1);
                    }

                    usOffsetBits += (ushort)nLength;
                    decOffsetBytes += (ushort)((usOffsetBits & 0xFFF0) >> 4);
                    usOffsetBits &= 0xF;
                }
            }

            // Adjust the offset to a 2byte boundary
            if (usOffsetBits > 0)
            {
                // A partly used word still counts as a whole unit of size.
                decOffsetBytes++;
            }

            return decOffsetBytes;
        }

        /// <summary>
        /// Get the base data type.
        /// </summary>
        private ushort GetBaseDataType(ushort usDataType)
        {
            // Not an array, so this is the base type
            if (m_stDataTypeList[usDataType].m_usArraySize == 0) 
            {
                // Follows array element types down to the first non-array type, so an array of
                // DINT arrays resolves to DINT.
                return usDataType; 
            }
            else
            {
                // Arrays can hold other arrays so call recursively
                return GetBaseDataType(m_stDataTypeList[usDataType].m_usArrayType);
            }
        }

        /// <summary>
        /// Check that a variable name meets the PLC naming convention.
        /// Max length is VarFile.VAR_DATA_TYPE_NAME_MAX
        /// </summary>
        /// <param name="strVarName"></param>
        /// 
        /// <returns>TRUE if valid</returns>
        public static bool IsValidVarName(string strVarName)
        {
          // Uses the 30-byte limit of the name fields.
          return IsValidVarName(strVarName, VAR_DATA_TYPE_NAME_MAX);
        }

        /// <summary>
        /// Check that a variable name meets the PLC naming convention, and length is less
        /// or equal to VarNameMaxLength
        /// </summary>
        /// <param name="strVarName"></param>
        /// <param name="VarNameMaxLength"></param>
        /// 
        /// <returns>TRUE if valid</returns>
        public static bool IsValidVarName(string strVarName, int VarNameMaxLength)
        {
            // Can't be empty
            if (strVarName.Length == 0)
            {
                return false;
            }

            // Rules: ASCII chars must be letters, digits or underscore; no two underscores in a
            // row; no leading digit; no trailing underscore; byte length within the limit.
            // Non-ASCII chars pass and reset the underscore run, so "a__b" fails while an
            // underscore, a non-ASCII char and another underscore pass. A leading underscore such
            // as "_a" is accepted.
            bool bIllegal = false;
            bool bUnderScore = false;

            char[] bBuf = strVarName.ToCharArray();
            foreach (char ch in bBuf)
            {
                if (IsAsciiChar(ch))
                {
                    // not a-z A-Z 0-9 _
                    if (!IsAsciiLetter(ch) && 
                        !IsAsciiDigit(ch) && 
                        ch != '_')
                    {
                        bIllegal = true;
                        break;
                    }
                    else
                    {
                        if (ch == '_')
                        {
                            if (bUnderScore == true)
                            {
                                // '__' is NG
                                bIllegal = true;
                                break;
                            }
                            bUnderScore = true;
                        }
                        else
                        {
                            bUnderScore = false;
                        }
                    }

                }
                else
                {
                    // Clear flag for other character sets
                    bUnderScore = false;
                }
            }

            // "[0-9]" in first letter is NG
            // If too long then error string
            // Ending with '_' is NG
            if (bIllegal || char.IsNumber(bBuf[0]) ||
                (GetVarNameByteLength(bBuf) > VarNameMaxLength) ||
                bBuf[bBuf.Length - 1] == '_')
            {
                // char.IsNumber also treats non-ASCII digit characters as a leading digit. The
                // length test uses GetVarNameByteLength, so "abc" counts 3.
                return false;
            }

            return true;
        }

        private static bool IsAsciiLetter(char c)
        {
            return (c >= 65 && c <= 90) || (c >= 97 && c <= 122);
        }

        private static bool IsAsciiDigit(char c)
        {
            return (c >= 48 && c <= 57);
        }

        private static bool IsAsciiChar(char c)
        {
            // Characters below 128 get the strict letter, digit and underscore check; all others
            // are accepted there.
            return (c < 128);
        }

        /// <summary>
        /// Counts one byte per char, plus one more for each char that IsMultiByte flags. A 30-char
        /// ASCII name counts 30, but 16 chars above 0xFF outside 0xFF61 to 0xFF9F count 32 and
        /// exceed the default limit.
        /// </summary>
        private static int GetVarNameByteLength(char[] chVarName)
        {
            int nByteLength = 0;
            foreach (char ch in chVarName)
            {
                if (IsMultiByte(ch))
                {
                    nByteLength++;
                }
               nByteLength++;
            }
            return nByteLength;
        }

        /// <summary>
        /// Chars up to 0xFF count as single, as do 0xFF61 through 0xFF9F; every other char counts
        /// as two bytes.
        /// </summary>
        private static bool IsMultiByte(ushort csChar)
        {
            // ascii
            if (csChar <= 0xff)
            {
                return false;
            }
            else
            {
                byte HiChar = (byte)(0xff & (csChar >> 8));
                byte LoChar = (byte)(0x00ff & csChar);
                
                // Single byte area
                if ((HiChar == 0xFF) && (LoChar >= 0x61) && (LoChar <= 0x9f))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Determines if a datatype can be used by a given structure,
        /// i.e. no recursive definitions
        /// </summary>
        /// <param name="strStructureName"></param>
        /// <param name="strDataTypeName"></param>
        /// 
        /// <returns>TRUE if it is</returns>
        private bool IsValidSubElementDataType(string strStructureName, string strDataTypeName)
        {
            // Same name, return FALSE
            if (strStructureName == strDataTypeName)
            {
                // Fails when the candidate type is the structure itself, is unknown, is not yet in
                // the list, or has the structure's name anywhere among its nested sub items,
                // searched depth-first by name. An array type passes without its element type
                // being searched.
                return false;
            }

            // This is not a valid data type (perhaps it never existed)
            if (this.m_TblDataTypes[strDataTypeName] == null)
            {
                // The Hashtable indexer yields null for a missing key, which this test relies on.
                return false;
            }

            int nDataTypeIndex = (int)m_TblDataTypes[strDataTypeName];

            if (nDataTypeIndex >= m_stDataTypeList.Length)
            {
                // Problem - The index for this data type name points to a data type
                // that is too new and still has not been added to the list
                // of data types, return FALSE.  We just can not determine it here...
                return false;
            }

            // Is it an array? If so then we have no reason why this 
            // shouldn't be a valid data type
            if (m_stDataTypeList[nDataTypeIndex].m_usArraySize != 0)
            {
                return true;
            }

            // This data type definitely has sub items
            for (int nSubItemIndex = 0; nSubItemIndex < (m_stDataTypeList[nDataTypeIndex].m_sSubItemsInfo); nSubItemIndex++)
            {
                // Get the sub item's data type index (the index in m_stDataTypeList[])
                ushort usSubItemIndex = m_stDataTypeList[(int)m_TblDataTypes[strDataTypeName]].m_stSubItems[nSubItemIndex].m_usDataType;

                // Call this method recursively on the sub items of this sub item. 
                // And return FALSE if any of the calls return false.
                if (IsValidSubElementDataType(strStructureName,m_stDataTypeList[usSubItemIndex].m_strName) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Delete a data type
        /// </summary>
        /// <param name="DataTypeIndex">Index of the data type to delete</param>
        public bool DeleteDataType(int DataTypeIndex)
        {
            // Removes a user type, moves later types down by one, and rewrites the hashtable plus
            // every sub item or array element index above the removed one. With 16 types, deleting
            // 14 moves old 15 to 14, and a sub item typed 15 becomes 14. ContainsValue scans every
            // value, so an index that no name maps to returns false.
            if (!m_TblDataTypes.ContainsValue(DataTypeIndex))
            {
                // Data type not found
                return false;
            }

            // If this is a standard data type, do not delete
            if (DataTypeIndex < m_StandardDataTypesCount)
            {
                return false;
            }

            // The variable for the number of data types
            // Delete any instance of the data type and shift all other types
            m_DataTypeCount--;
            // The removed name goes first; each remaining name is then stored again with its new
            // index.
            m_TblDataTypes.Remove(m_stDataTypeList[DataTypeIndex].m_strName);
            VARDataType[] stTempDataTypeList = new VARDataType[m_DataTypeCount];
            int Counter = 0;
            // Shift left
            for (int i = 0; i < m_DataTypeCount; i++)
            {
                // Skip the deleted entry
                if (Counter == DataTypeIndex)
                {
                    // Counter walks the old list and skips the deleted index once, so new slot i
                    // reads old slot i or i + 1.
                    Counter++;
                }

                stTempDataTypeList[i].m_strName = m_stDataTypeList[Counter].m_strName;
                stTempDataTypeList[i].m_sSubItemsInfo = m_stDataTypeList[Counter].m_sSubItemsInfo;
                stTempDataTypeList[i].m_usArraySize = m_stDataTypeList[Counter].m_usArraySize;
                stTempDataTypeList[i].m_usArrayType = m_stDataTypeList[Counter].m_usArrayType;
                stTempDataTypeList[i].m_usDataTypeSize = m_stDataTypeList[Counter].m_usDataTypeSize;

                // Only structures get a cloned sub item array; array types are left with a null
                // one.
                if ((m_stDataTypeList[Counter].m_usArraySize == 0) && (m_stDataTypeList[Counter].m_sSubItemsInfo > 0))
                {
                    stTempDataTypeList[i].m_stSubItems = (VARSubItem[])m_stDataTypeList[Counter].m_stSubItems.Clone();
                }
                m_TblDataTypes[stTempDataTypeList[i].m_strName] = i;

                // Adjust all the sub items to reflect the deletion
                if (m_stDataTypeList[Counter].m_usArraySize == 0)
                {
                    for (int j = 0; j < stTempDataTypeList[i].m_sSubItemsInfo; j++)
                    {
                        // Only references to later types change, since all of those moved down by
                        // one slot.
                        if (stTempDataTypeList[i].m_stSubItems[j].m_usDataType > (ushort)DataTypeIndex)
                        {
                            // Decrement the sub type index by 1 
                            stTempDataTypeList[i].m_stSubItems[j].m_usDataType--;
                        }
                    }
                }
                else if (stTempDataTypeList[i].m_usArrayType > (ushort)DataTypeIndex)
                {
                    // An array's element type follows the shift the same way.
                    stTempDataTypeList[i].m_usArrayType--;
                }

                Counter++;
            }


            m_stDataTypeList = null;
            m_stDataTypeList = (VARDataType[])stTempDataTypeList.Clone();

            return true;
        }

        #endregion Public Methods

    }
}
