using System.Windows.Forms;

namespace BradeVel.IODriver.Library
{
	/// <summary>
	/// SYSTEM-5000-IO 変数型を様々な尺度で判定するメソッドを提供する静的クラスです。
	/// </summary>
	public sealed class IOTypeUtils
	{
		/// <summary>
		/// 指定されたSYSTEM-5000-IO 変数型が device I/O アドレスかどうかを判定します。
		/// </summary>
		/// <param name="vartype">判定対象の eIoVarType 値です。</param>
		/// <returns>device I/O アドレスなら true</returns>
		public static bool IsAddress( eIoVarType vartype )
		{
			// If xxxx0000, this value is device I/O address.
			return ( (vartype & eIoVarType.MaskType) == 0 );
		}

		/// <summary>
		/// 指定されたSYSTEM-5000-IO 変数型が Variable の型であるかどうかを判定します。
		/// </summary>
		/// <param name="vartype">判定対象の eIoVarType 値です。</param>
		/// <returns>device I/O アドレスでなければ true</returns>
		public static bool IsVariable( eIoVarType vartype )
		{
			// If xxxx0000, this value is device I/O address.
			return ( (vartype & eIoVarType.MaskType) != 0 );
		}

		/// <summary>
		/// 指定されたSYSTEM-5000-IO 変数型が構造体の型であるかどうかを判定します。
		/// </summary>
		/// <param name="vartype">判定対象の eIoVarType 値です。</param>
		/// <returns>構造体を表す型であれば true</returns>
		public static bool IsStructure( eIoVarType vartype )
		{
			// If value is equal to struct attribute, return true.
			return ( (vartype & eIoVarType.MaskAttribute) == eIoVarType.AttrStruct );
		}

		/// <summary>
		/// 指定したIO入出力属性で割付を行うことができるかどうかを判定します。
		/// </summary>
		/// <param name="iotype">判定対象のIO入出力属性です。</param>
		/// <returns>割付を行うことができる場合は true</returns>
		public static bool IsSimpleIOAssigned( eIoInOutType iotype )
		{
			// InOut and None both return false, so only a single direction can be assigned.
			switch ( iotype )
			{
				case eIoInOutType.In:
				case eIoInOutType.	Out:
					return true;
			}
			return false;
		}
	}

}
