using System;
using System.Text;
using System.Runtime.InteropServices;

namespace PLCTransTool
{
    /// <summary>
    /// Shell32 Win32API 列挙型群
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public class Shell32
    {
        /// <summary>
        /// SpecialFolderType Enum
        /// </summary>
        /// <remarks>SHGetFolderPathのnFolderに指定する値の列挙体</remarks>
        /// <seealso cref="SHGetFolderPath"/>
        public enum SpecialFolderType
        {
            /// <summary>The file system directory that is used to store administrative tools for an individual user. The Microsoft Management Console (MMC) will save customized consoles to this directory, and it will roam with the user profile. (Version 6.0 or later)</summary>
            CSIDL_ADMINTOOLS = 0x0030,
            /// <summary>The file system directory that corresponds to the user name of a currently logged-on user and that is used to store personal data files and application settings. By definition, the folder is the %USERPROFILE% directory. Typically, this will be a directory named for the user within the directory in which Windows is installed (for example, "C:\Users\username"). This value is also recognized by the Windows Search service for indexing. Using the returned path is equivalent to calling GetUserProfileDirectory. In versions prior to Windows Vista, this was the USERPROFILE folder. In Windows XP, this user folder has also traditionally been known to contain two subfolders named My Documents (the value of CSIDL_PERSONAL) and Application Data (CSIDL_APPDATA). However, these are just the traditional names for these subfolders. For Windows Vista and Windows 7, the names of these subfolders vary by language. In addition, there is no guarantee that either subfolder will be present, because users can now designate any folder to be their My Documents folder, either during setup or afterward. Finally, note that the Application Data folder contains two subfolders, Local and Roaming.</summary>
            CSIDL_APPDATA = 0x001a,
            /// <summary>The file system directory that serves as a common repository for application-specific data that is used by all users. A typical path is C:\Documents and Settings\All Users\Application Data.</summary>
            CSIDL_COMMON_APPDATA = 0x0023,
            /// <summary>The file system directory that contains administrative tools for all users of the computer.</summary>
            CSIDL_COMMON_ADMINTOOLS = 0x002f,
            /// <summary>The file system directory that contains documents that are common to all users. A typical paths is C:\Users\Public\Documents. (Version 6.0 or later) </summary>
            CSIDL_COMMON_DOCUMENTS = 0x002e,
            /// <summary>The file system directory that serves as a repository for Internet cookies.</summary>
            CSIDL_COOKIES = 0x0021,
            /// <summary>Combine with another CSIDL constant to ensure the retrieval of the correct folder path to return. On some operating systems, if the associated folder does not exist, the function returns FALSE. For example, to guarantee the retrieval of CSIDL_SENDTO, use CSIDL_SENDTO | CSIDL_FLAG_CREATE. If the folder does not already exist, it will be created.</summary>
            CSIDL_FLAG_CREATE = 0x8000,
            /// <summary>The file system directory that serves as a common repository for Internet history items.</summary>
            CSIDL_HISTORY = 0x0022,
            /// <summary>The file system directory that serves as a common repository for temporary Internet files.</summary>
            CSIDL_INTERNET_CACHE = 0x0020,
            /// <summary>The file system directory that serves as a data repository for local (nonroaming) applications. A typical path is C:\Users\username\AppData\Local.</summary>
            CSIDL_LOCAL_APPDATA = 0x001c,
            /// <summary>The virtual folder representing the My Pictures, for the current user</summary>
            CSIDL_MYPICTURES = 0x0027,
            /// <summary>The virtual folder that represents the My Documents desktop item.</summary>
            CSIDL_PERSONAL = 0x0005,
            /// <summary>The Program Files folder. A typical path is C:\Program Files.</summary>
            CSIDL_PROGRAM_FILES = 0x0026,
            /// <summary>The folder of the program groups that the Start menu shows for all users. A typical path is C:\ProgramData\Microsoft\Windows\Start Menu\Programs.</summary>
            CSIDL_COMMON_PROGRAMS = 0x0017,
            /// <summary>The Windows System folder. A typical path is C:\Windows\System32.</summary>
            CSIDL_SYSTEM = 0x0025,
            /// <summary>The Windows directory or SYSROOT. This corresponds to the %windir% or %SYSTEMROOT% environment variables. A typical path is C:\Windows.</summary>
            CSIDL_WINDOWS = 0x0024,
        }

        /// <summary>
        /// SHInvokePrinterCommandの第二引数に使用する型
        /// </summary>
        /// <seealso cref="SHInvokePrinterCommand"/>
        public enum PrinterAction
        {
            /// <summary>プリンターを開く</summary>
            PRINTACTION_OPEN = 0,
            /// <summary>プリンターのプロパティを表示</summary>
            PRINTACTION_PROPERTIES = 0x0001,
            /// <summary>Network print install with user page</summary>
            PRINTACTION_NETINSTALL = 0x0002,
            /// <summary>Network print install (link)</summary>
            PRINTACTION_NETINSTALLLINK = 0x0003,
            /// <summary>Print test page to “printer”</summary>
            PRINTACTION_TESTPAGE = 0x0004,
            /// <summary>Open up network “printer”</summary>
            PRINTACTION_OPENNETPRN = 0x0005,
            /// <summary>Show the print folder document defaults.</summary>
            PRINTACTION_DOCUMENTDEFAULTS = 0x0006,
            /// <summary>Bring up server properties of the printer</summary>
            PRINTACTION_SERVERPROPERTIES = 0x0007
        }

        /// <summary>利用可能なフォルダ群を取得する。</summary>
        /// <param name="hWnd">親ウインドウのハンドルを指定（親ウインドウがない場合はIntPtr.Zero）</param>
        /// <param name="nFolder"><see cref="SpecialFolderType"/>の値を指定</param>
        /// <param name="hToken">アクセストークンを指定、詳しくはMSDNを参照</param>
        /// <param name="dwFlags">Use SHGFP_TYPE_DEFAULT.</param>
        /// <param name="pszPath">フォルダが実際に入っている物理パスが返ってくる</param>
        /// <returns>1つ以上のエラーが起こったときS_OK (0)以外を返す。</returns>
        [DllImportAttribute("Shell32.dll", EntryPoint = "SHGetFolderPath", CharSet = CharSet.Unicode)]
        public static extern int SHGetFolderPath(IntPtr hWnd, SpecialFolderType nFolder, IntPtr hToken, uint dwFlags, [Out] StringBuilder pszPath);

        /// <summary>
        /// No CharSet is given, so strings are marshalled as ANSI and the ANSI form of the function
        /// is used.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHInvokePrinterCommand")]
        public static extern int SHInvokePrinterCommand(IntPtr hWnd, Shell32.PrinterAction uAction, string lpBuf1, string lpBuf2, int fModal);
    }
}
