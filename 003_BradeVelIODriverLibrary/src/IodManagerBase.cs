/*
 * Defines the callback delegates and flag enums shared by I/O drivers, and the abstract base class
 * every driver manager derives from. The static entry points first find the driver class by
 * reflection in an assembly file. They then either call one of its public static methods without
 * creating an instance, or, in Load, create an instance. On an instance, the host subscribes to
 * the events, which store handlers in private delegate fields. Driver code calls the NeedTo... and
 * GetLogicSystemInfo... wrappers to reach those handlers, and the wrappers return null or false
 * when nothing is subscribed. Virtual members supply defaults that do nothing or accept everything
 * until a driver overrides them, and DocumentRoot is one static path shared by every manager in
 * the process.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

namespace BradeVel.IODriver.Library
{
	/// <summary>
	/// 詳細スロット設定時に呼ばれます。
	/// </summary>
	/// <param name="drvid">ドライバID</param>
	/// <returns></returns>
	public delegate IOTreeNode NeedToGetIOTree( int drvid );

	/// <summary>
	/// ノード更新時に呼ばれます。<br></br>
	/// 典型的な使用例:<br></br>
	/// ・ポート数が増減し、木のメンテナンスが必要になった時に使用する。<br></br>
	/// ・カレントディレクトリが存在しない時に、ユーザーに通知して新規カレントディレクトリを計上する際に使用する。
	/// </summary>
	/// <param name="drvid">自身のドライバID</param>
	/// <param name="level">階層</param>
	/// <param name="chainOfData">影響を受けるノードの存在する階層</param>
	/// <param name="data">追加するノードのデータ (データを持たない場合はnullでも良い)</param>
	/// <returns></returns>
	public delegate bool NeedToUpdateNode( int drvid, int level, IONodeData[] chainOfData, IONodeData data, bool recursive, bool sort );
		
	/// <summary>
	/// 指定された対象を削除します。
	/// </summary>
	/// <param name="drvid"></param>
	/// <param name="level"></param>
	/// <param name="chainOfData"></param>
	/// <returns></returns>
	public delegate bool NeedToDeleteNode( int drvid, int level, IONodeData[] chainOfData );

	/// <summary>
	/// Configファイル(または他の任意データを記録する外部のファイル等)の変更を通知します。
	/// </summary>
	/// <returns></returns>
	public delegate bool NeedToUpdateConfigFilename();

	/// <summary>
	/// IO入出力属性です。
	/// </summary>
	[Flags]
	public enum eIoInOutType:int
	{
		/// <summary>
		/// 未使用
		/// </summary>
		None = 0,

		/// <summary>
		/// 入力
		/// </summary>
		In 	= 1,

		/// <summary>
		/// 出力
		/// </summary>
		Out = 2,

		/// <summary>
		/// 入出力
		/// </summary>
		InOut = In | Out,
	};

	/// <summary>
	/// SYSTEM-5000-IO 変数型と、その属性を bit-field 値で定義します。
	/// </summary>
	[Flags]
	public enum eIoVarType : int
	{
		/// <summary>
		/// 属性を表す、8bit 右シフト記法のマスクコード
		/// </summary>
		MaskAttribute	= 0xFF00,	/// <summary>
		/// type を表す、8bit 左シフト記法のマスクコード
		/// </summary>
		MaskType	= 0x00FF,
		
		/// <summary>
		/// bit 型属性
		/// </summary>
		AttrBit		= 1 << (8 + 4),
		/// <summary>
		/// word 型属性
		/// </summary>
		AttrWord	= 1 << (8 + 5),
		/// <summary>
		/// float 型属性
		/// </summary>
		AttrFloat	= 3 << (8 + 4),	// = AttrBit | AttrWord

		/// <summary>
		/// text 型属性
		/// </summary>
		AttrText	= 1 << (8 + 6),
		/// <summary>
		/// 構造体型属性
		/// </summary>
		AttrStruct	= 1 << (8 + 7),

		/// <summary>
		/// 不明な型です。文法エラーで使用されます。
		/// </summary>
		Unknown		= 0,

		/// <summary>
		/// bitアドレスです。
		/// </summary>
		BitAddress 	= AttrBit,
		/// <summary>
		/// wordアドレスです。
		/// </summary>
		WordAddress	= AttrWord,
		/// <summary>
		/// floatアドレスです。
		/// </summary>
		FloatAddress = AttrFloat,	// = BitAddress | WordAddress

		/// <summary>
		/// bit型の変数です。
		/// </summary>
		Bit		 = AttrBit		| 0x01,
		/// <summary>
		/// int(word)型の変数です。
		/// </summary>
		Int		 = AttrWord		| 0x01,
		/// <summary>
		/// float(dword)型の変数です。
		/// </summary>
		Float	 = AttrFloat	| 0x01,
		/// <summary>
		/// 仮想的な real 型変数です。
		/// </summary>
		Real	 = AttrFloat	| 0x02,


		/// <summary>
		/// text型変数です。
		/// </summary>
		Text	 = AttrText		| 0x01,

		/// <summary>
		/// このバージョンではまだ利用できない型です。
		/// </summary>
		Timer 	 = AttrStruct	| 0x01,
		/// <summary>
		/// このバージョンではまだ利用できない型です。
		/// </summary>
		Counter	 = AttrStruct	| 0x02,
		/// <summary>
		/// このバージョンではまだ利用できない型です。
		/// </summary>
		Date	 = AttrStruct	| 0x03,
		/// <summary>
		/// このバージョンではまだ利用できない型です。
		/// </summary>
		Time	 = AttrStruct	| 0x04,
		/// <summary>
		/// このバージョンではまだ利用できない型です。
		/// </summary>
		PID		 = AttrStruct	| 0x05,
	}

	/// <summary>
	/// IODrvinterface の骨格クラスです。
	/// </summary>
	public abstract class IodManagerBase
	{
		/// <summary>
		/// 未割付値です。ドライバは、この値 "65535"(0xffff) を割付解決済みの相対参照ラベルとして使用してはなりません。
		/// </summary>
		public const int UNASSIGNED_VARID = 0xffff;

		/// <summary>
		/// CheckDriver() メソッドの呼び出し前に、必ずこのメソッドで初期化しておく必要があります。<br></br>
		/// ドライバは、この値を LogicGetInstalledPath() 関数で取得できるパスの内容と連結して、
		/// 特定のデータベースファイルへのフルパスを得ます。<br></br>
		/// ドライバは、 LogicGetInstalledPath() 関数が情報を得ることが出来ないタイミングでは、<br></br>
		/// 直接、この値を利用して、データベースファイルを参照します。
		/// </summary>
		private static string docRoot;

		/// <summary>
		/// Backing delegates for the custom events below, null until a handler is added. The add
		/// and remove accessors use += and -=, so several handlers can be chained. For these
		/// delegates with return values, invoking a multicast delegate returns only the last
		/// handler's result.
		/// </summary>
		private NeedToGetIOTree NeedToGetIOTree_impl;
		private NeedToUpdateNode NeedToUpdateNode_impl;
		private NeedToDeleteNode NeedToDeleteNode_impl;
		private NeedToUpdateConfigFilename NeedToUpdateConfigFilename_impl;
		private WantToGetLogicSystemInfoBit WantToGetLogicSystemInfoBit_impl;
		private WantToGetLogicSystemInfoByte WantToGetLogicSystemInfoByte_impl;
		private WantToGetLogicSystemInfoWord WantToGetLogicSystemInfoWord_impl;
		private WantToGetLogicSystemInfoDWord WantToGetLogicSystemInfoDWord_impl;

		/// <summary>
		/// Each callback looks up a value by id, returns it through out, and reports through its
		/// bool result whether a value was supplied. The matching GetLogicSystemInfo wrappers are
		/// the only callers shown.
		/// </summary>
		public delegate bool WantToGetLogicSystemInfoBit( int id, out bool val );
		public delegate bool WantToGetLogicSystemInfoByte( int id, out byte val );
		public delegate bool WantToGetLogicSystemInfoWord( int id, out ushort val );
		public delegate bool WantToGetLogicSystemInfoDWord( int id, out uint val );

		/// <summary>
		/// Contract each driver subclass must implement. Most members take level and chainOfData,
		/// the shape IOTreeNode.ChainOfData returns: node data from the root at level 0 down to the
		/// node at the given level.
		/// </summary>
		public abstract string GetDriverName(CultureInfo ci);
		public abstract IODriverIdentity GetDriverIdentity();
		public abstract int LevelCount{get;}
		public abstract int GetChildrenCount(int level, IONodeData[] chainOfData);
		public abstract IONodeData CreateNodeData( int level, int index );
		public abstract IONodeData CreateNodeData( int level, int index, byte[] bytes );
		public abstract bool SetDefaultToNode( int level, IONodeData[] chainOfData, int index );
		public abstract bool ShowDriverSetup( Control parentControl, IOTreeNode rootNode );
		public abstract void Reload(int drvid);
		public abstract bool Clear();
		public abstract string GetCaption( int level, IONodeData[] chainOfData, CaptionType type );
		public abstract string GetIECAddress(int level, IONodeData[] chainOfData );
		public abstract Image GetImage(int level, IONodeData[] chainOfData );
		public abstract bool GetTerminalType(int level, IONodeData[] chainOfData, out eIoVarType vartype, out eIoInOutType iotype);
		public abstract string GetLevelName( int level );
		public abstract int CheckError(int level, IONodeData[] chainOfData, eIoVarType vartype, eIoInOutType iotype, int numberOfArrayElements );
		public abstract string GetErrorString(int errorid, CultureInfo ci );
		public abstract DialogResult AboutDialog(IWin32Window owner);




		/// <summary>
		/// Resolves the driver type from the file, then looks up a public static parameterless
		/// _CheckDriver and invokes it with a null target. If the method is missing, it throws
		/// ArgumentException with the file name as the parameter name. The result is unboxed to
		/// bool, so a method returning another type throws InvalidCastException.
		/// </summary>
		public static bool CheckDriver(string filename)
		{
			Type type = GetIodManagerType(filename);
			MethodInfo mi = type.GetMethod("_CheckDriver",
				BindingFlags.Static | BindingFlags.Public, Type.DefaultBinder, new Type[]{}, null );
			if ( mi == null )
			{
				throw new ArgumentException( "A necessary method is not defined. (_CheckDriver)", filename);
			}
		
			return (bool)mi.Invoke(null, new object[]{} );
		}

		/// <summary>
		/// Static overload sharing its name with the abstract instance GetDriverName. It needs no
		/// instance and calls the driver's static _GetDriverName(CultureInfo). The as cast yields
		/// null if the method returns something other than a string.
		/// </summary>
		public static string GetDriverName(string filename, CultureInfo ci)
		{
			Type type = GetIodManagerType(filename);
			MethodInfo mi = type.GetMethod("_GetDriverName", 
				BindingFlags.Static | BindingFlags.Public, Type.DefaultBinder, new Type[]{typeof(CultureInfo)}, null) ;
			if ( mi == null )
			{
				throw new ArgumentException( "A necessary method is not defined. (_GetDriverName)", filename);
			}
		
			return mi.Invoke(null, new object[]{ci} ) as string;
		}

		/// <summary>
		/// Passing null as the argument array is accepted by Invoke for a method with no
		/// parameters. The direct cast throws if the returned object is not an IODriverIdentity.
		/// </summary>
		public static IODriverIdentity GetDriverIdentity(string filename)
		{
			Type type = GetIodManagerType(filename);
			MethodInfo mi = type.GetMethod("_GetDriverIdentity",
				BindingFlags.Static | BindingFlags.Public, Type.DefaultBinder, new Type[]{}, null );
			if ( mi == null )
			{
				throw new ArgumentException( "A necessary method is not defined. (_GetDriverIdentity)", filename);
			}
		
			return (IODriverIdentity)mi.Invoke(null, null );
		}

		/// <summary>
		/// Unlike the other lookups, this static method name has no leading underscore. The
		/// returned object is cast directly to IODriverInstructionInfo[], so any other type throws
		/// InvalidCastException.
		/// </summary>
		public static IODriverInstructionInfo[] GetInstructionInfo( string filename, CultureInfo ci )
		{
			Type type = GetIodManagerType(filename);
			MethodInfo mi = type.GetMethod("GetInstructionInfo", 
				BindingFlags.Static | BindingFlags.Public, Type.DefaultBinder, new Type[]{typeof(CultureInfo)}, null) ;
			if ( mi == null )
			{
				throw new ArgumentException( "A necessary method is not defined. (GetInstructionInfo)", filename);
			}
		
			return (IODriverInstructionInfo[])mi.Invoke(null, new object[]{ci} );
		}

		/// <summary>
		/// 指定したアセンブリファイル(.NET .dll)から IODrivreManager を実装する派生クラスの新しいインスタンスを作成します。
		/// (静的メソッド)
		/// </summary>
		/// <param name="filename">アセンブリDLLのファイル名を絶対パスで指定します。</param>
		/// <returns>指定されたアセンブリ中の、IodManager クラスを派生したインスタンス</returns>
		public static IodManagerBase Load(string filename)
		{
			// Activator.CreateInstance needs a public parameterless constructor on the driver
			// class. The as cast returns null, not an exception, when the class does not derive
			// from IodManagerBase.
			Type type = GetIodManagerType(filename);

			return Activator.CreateInstance(type) as IodManagerBase;
		}

		/// <summary>
		/// Shared by every static entry point, so each one repeats the file check, the assembly
		/// load and the type lookup. The class must be named IodManager inside a namespace equal to
		/// the lowercased file name. For example, a path ending in MyDrv.dll becomes mydrv, so the
		/// lookup is for mydrv.IodManager. Because GetType matches case, a namespace written MyDrv
		/// is not found and ArgumentException is thrown.
		/// </summary>
		private static Type GetIodManagerType(string filename)
		{
			if ( !File.Exists( filename ) ) throw new FileNotFoundException("A driver file is not found.", filename);
			
			Assembly assembly = Assembly.LoadFrom( filename );
			if( assembly == null ) throw new ArgumentException( "An appointed file is not assembly DLL.", filename);

			CultureInfo ci = new CultureInfo( "en-US" );// 大文字小文字の咎で例外を起こしたくない
			string asmname = Path.GetFileNameWithoutExtension( filename ).ToLower(ci);
			string classname = string.Format( "{0}.IodManager", asmname );
			Type type = assembly.GetType(classname);
			if (type == null ) throw new ArgumentException( "The class which is necessary for an appointed assembly is not defined.", filename);
			return type;
		}
			
		/// <summary>
		/// Lets driver code ask the host for its I/O tree. With no subscriber it returns null, and
		/// the next three wrappers return false, so a driver cannot tell a missing handler from a
		/// handler that declined.
		/// </summary>
		public IOTreeNode NeedToGetIOTree(int drvid )
		{
			if ( this.NeedToGetIOTree_impl == null ) return null;
			return this.NeedToGetIOTree_impl( drvid );
		}

		public bool NeedToUpdateNode(int drvid, int level, IONodeData[] chainOfData, IONodeData data, bool recursive, bool sort)
		{
			if ( this.NeedToUpdateNode_impl == null ) return false;
			return this.NeedToUpdateNode_impl( drvid, level, chainOfData, data, recursive, sort );
		}
		
		public bool NeedToDeleteNode(int drvid, int level, IONodeData[] chainOfData)
		{
			if ( this.NeedToDeleteNode_impl == null ) return false;
			return this.NeedToDeleteNode_impl( drvid, level, chainOfData );
		}

		public bool NeedToUpdateConfigFilename()
		{
			if ( this.NeedToUpdateConfigFilename_impl == null ) return false;
			return this.NeedToUpdateConfigFilename_impl();
		}

		
			
		/// <summary>
		/// MethodImplOptions.Synchronized on instance accessors locks on this object. Concurrent
		/// subscriptions therefore cannot interleave their read-combine-write of the delegate field
		/// and lose a handler.
		/// </summary>
		public event NeedToGetIOTree OnNeedToGetIOTree
		{
			[MethodImpl( MethodImplOptions.Synchronized)]
			add
			{ 
				this.NeedToGetIOTree_impl += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized)]
			remove
			{ 
				this.NeedToGetIOTree_impl -= value;
			}
		}

		public event NeedToUpdateNode OnNeedToUpdateNode
		{
			[MethodImpl( MethodImplOptions.Synchronized)]
			add
			{ 
				this.NeedToUpdateNode_impl += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized)]
			remove
			{ 
				this.NeedToUpdateNode_impl -= value;
			}
		}
		
		public event NeedToDeleteNode OnNeedToDeleteNode
		{
			[MethodImpl( MethodImplOptions.Synchronized)]
			add
			{ 
				this.NeedToDeleteNode_impl += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized)]
			remove
			{ 
				this.NeedToDeleteNode_impl -= value;
			}
		}

		public event NeedToUpdateConfigFilename OnNeedToUpdateConfigFilename
		{
			[MethodImpl( MethodImplOptions.Synchronized)]
			add
			{ 
				this.NeedToUpdateConfigFilename_impl += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized)]
			remove
			{ 
				this.NeedToUpdateConfigFilename_impl -= value;
			}
		}

		/// <summary>
		/// Dの列に表示する文字列のタイプです。
		/// </summary>
		public enum CaptionType
		{
			/// <summary>
			/// UI上での表記です。
			/// </summary>
			UI,

			/// <summary>
			/// プリンタでの表記です。
			/// </summary>
			Print
		};

		/// <summary>
		/// Convenience overload that forwards to the abstract three-argument GetCaption with
		/// CaptionType.UI, so drivers implement the Print case only in the abstract version.
		/// </summary>
		public string GetCaption( int level, IONodeData[] chainOfData)
		{
			return GetCaption( level, chainOfData, CaptionType.UI );
		}

		public event WantToGetLogicSystemInfoBit OnWantToGetLogicSystemInfoBit
		{
			[MethodImpl( MethodImplOptions.Synchronized)]
			add
			{ 
				this.WantToGetLogicSystemInfoBit_impl += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized)]
			remove
			{ 
				this.WantToGetLogicSystemInfoBit_impl -= value;
			}
		}

		public event WantToGetLogicSystemInfoByte OnWantToGetLogicSystemInfoByte
		{
			[MethodImpl( MethodImplOptions.Synchronized)]
			add
			{ 
				this.WantToGetLogicSystemInfoByte_impl += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized)]
			remove
			{ 
				this.WantToGetLogicSystemInfoByte_impl -= value;
			}
		}

		public event WantToGetLogicSystemInfoWord OnWantToGetLogicSystemInfoWord
		{
			[MethodImpl( MethodImplOptions.Synchronized)]
			add
			{ 
				this.WantToGetLogicSystemInfoWord_impl += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized)]
			remove
			{ 
				this.WantToGetLogicSystemInfoWord_impl -= value;
			}
		}

		public event WantToGetLogicSystemInfoDWord OnWantToGetLogicSystemInfoDWord
		{
			[MethodImpl( MethodImplOptions.Synchronized)]
			add
			{ 
				this.WantToGetLogicSystemInfoDWord_impl += value;
			}
			[MethodImpl( MethodImplOptions.Synchronized)]
			remove
			{ 
				this.WantToGetLogicSystemInfoDWord_impl -= value;
			}
		}

		/// <summary>
		/// An out parameter must be assigned on every path, so when nothing is subscribed val is
		/// set to false or 0 before returning false. A false result means val carries no
		/// information.
		/// </summary>
		public bool GetLogicSystemInfoBit(int id, out bool val )
		{
			if ( WantToGetLogicSystemInfoBit_impl == null )
			{
				val = false;
				return false;
			}
			return WantToGetLogicSystemInfoBit_impl( id, out val );
		}
		public bool GetLogicSystemInfoByte( int id, out byte val)
		{
			if ( WantToGetLogicSystemInfoByte_impl == null )
			{
				val = 0;
				return false;
			}
			return WantToGetLogicSystemInfoByte_impl( id, out val );
		}
		public bool GetLogicSystemInfoWord(int id, out ushort val )
		{
			if ( WantToGetLogicSystemInfoWord_impl == null )
			{
				val = 0;
				return false;
			}
			return WantToGetLogicSystemInfoWord_impl( id, out val );	
		}
		public bool GetLogicSystemInfoDWord( int id, out uint val )
		{
			if ( WantToGetLogicSystemInfoDWord_impl == null )
			{
				val = 0;
				return false;
			}
			return WantToGetLogicSystemInfoDWord_impl( id, out val );		
		}

		/// <summary>
		/// Default for drivers without config data: get returns null and set discards the value.
		/// </summary>
		public virtual string ConfigFilename
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// By default there is no config data to save, and any data offered is refused by returning
		/// false.
		/// </summary>
		public virtual byte[] GetConfigData()
		{
			return null;
		}
		public virtual bool SetConfigData(byte[] data)
		{
			return false;
		}

		/// <summary>
		/// Validate, CancelEditing and DisposeDriver are empty hooks here, so calling them on a
		/// driver that does not override them has no effect.
		/// </summary>
		public virtual void Validate()
		{
		}

		public virtual void CancelEditing()
		{
		}

		/// <summary>
		/// SetModel, CanChangeModel and ChangeModel accept every baseboardID by default.
		/// ChangeModel returns true with newRootNode set to null, so a caller treating true as
		/// success receives a null root unless the driver overrides it.
		/// </summary>
		public virtual bool SetModel(int baseboardID)
		{
			return true;
		}

		public virtual bool CanChangeModel( int baseboardID, IONodeData rootNode, IWin32Window owner, CultureInfo ci )
		{
			return true;
		}
		public virtual bool ChangeModel( int baseboardID, IONodeData oldRootNode, out IONodeData newRootNode )
		{
			newRootNode = null;
			return true;
		}

		public virtual void DisposeDriver()
		{
		}

		/// <summary>
		/// 指定したベースボード種別に対応し、且つ、
		/// supportMachineType で指定されたマシンタイプのうち、
		/// baseboardID とは異なるマシンタイプを搭載可能な
		/// 拡張ベースボード種別を搭載可能な場合に実装します。
		/// </summary>
		/// <param name="baseboardID">
		/// ベースボードの種類を指定します。0 は、ドライバが正常動作不能な状態を表します。
		/// </param>
		/// <param name="supportMachineType">
		/// サポートできるマシンタイプをビット表現で指定します。
		/// </param>
		/// <returns>
		/// 対応する拡張ベースボード種別と、EL-32DR16-C 拡張モードとを区別するコード
		/// </returns>
		public virtual int GetExtenalIoBoardID( int baseboardID, long supportMachineType )
		{
			// Returns 0 whatever baseboardID and supportMachineType are, unless a driver overrides
			// it.
			return 0;
		}

		/// <summary>
		/// Stores the path in the static field shared by all manager instances without checking it;
		/// the last call wins. DocumentRoot returns null until this has been called.
		/// </summary>
		public static void SetDocumentRoot( string path )
		{
			docRoot = path;
		}

		public static string DocumentRoot
		{
			get
			{
				return docRoot;
			}
		}
	}


}
