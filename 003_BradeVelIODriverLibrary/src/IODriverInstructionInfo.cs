using System;
using System.Text.RegularExpressions;

namespace BradeVel.IODriver.Library
{
	/// <summary>
	/// 命令文のエントリ情報です。IODriverのサブクラスが持ちます。
	/// </summary>
	public class IODriverInstructionInfo
	{
		/// <summary>
		/// 命令文IDを 4bit 左にシフトした値の 255 以下を指定できる。 { 0x0000 ... 0x0FF0 }
		/// </summary>
		public const int MAX_INST_COUNT = 255;

		/// <summary>
		/// 命令文名の文字数の上限です。
		/// </summary>
		public const int MAX_NAME_LENGTH = 4;

		/// <summary>
		/// Src側に使える最大オペランド数を表します。
		/// </summary>
		public const int MAX_S_OPE = 10;

		/// <summary>
		/// Src側に使うオペランドの最大数を表します。
		/// </summary>
		public const int MAX_S_OPE_VISIBLE = 3;

		/// <summary>
		/// Dest側に使える最大オペランド数を表します。
		/// </summary>
		public const int MAX_D_OPE = 5;

		/// <summary>
		/// Dest側に使うオペランドの最大数を表します。
		/// </summary>
		public const int MAX_D_OPE_VISIBLE = 2;
		
		/// <summary>
		/// 名前
		/// </summary>
		public readonly string Name;

		/// <summary>
		/// 説明
		/// </summary>
		public readonly string Description;

		/// <summary>
		/// Src オペランド数
		/// </summary>
		public readonly int SrcOpeCount;

		/// <summary>
		/// Src オペランド目数(ユーザ指定可能数)
		/// </summary>
		public readonly int SrcOpeVisibleCount;

		/// <summary>
		/// Dest オペランド数
		/// </summary>
		public readonly int DestOpeCount;

		/// <summary>
		/// Dest オペランド数(ユーザ指定可能数)
		/// </summary>
		public readonly int DestOpeVisibleCount;

		/// <summary>
		/// ID
		/// </summary>
		public readonly int InstructionID;

		/// <summary>
		/// This is an instance field, so each instance compiles its own Regex; the pattern allows
		/// only upper case letters, digits and underscore, and the name cannot start with a digit.
		/// </summary>
		public readonly Regex REGEX_NAME = new Regex("^[A-Z_][A-Z_0-9]*$");

		/// <summary>
		/// ID情報を作成します。
		/// </summary>
		/// <param name="name">名前</param>
		/// <param name="description">説明</param>
		/// <param name="srcOpeCount">Src オペランド数</param>
		/// <param name="srcOpeVisibleCount">Src オペランド目数(ユーザ指定可能数)</param>
		/// <param name="destOpeCount">Dest オペランド数</param>
		/// <param name="destOpeVisibleCount">Dest オペランド数(ユーザ指定可能数)</param>
		/// <param name="instructionID">ID</param>
		public IODriverInstructionInfo( string name, string description, int srcOpeCount, int srcOpeVisibleCount, 
			int destOpeCount, int destOpeVisibleCount, int instructionID)
		{
			// Names must be 1 to 4 characters long, and a null name throws NullReferenceException.
			if (name.Length <= 0 || MAX_NAME_LENGTH < name.Length) throw new ArgumentException("name (length)");
			if (!REGEX_NAME.IsMatch(name)) throw new ArgumentException("name (pattern)");
			Name = name;
			Description = description;

			if ( srcOpeCount < 0 || MAX_S_OPE < srcOpeCount ) throw new ArgumentException( "srcOpeCount" );
			SrcOpeCount = srcOpeCount;

			// The visible count must not exceed its own cap or the total count; for example, a
			// total of 2 allows a visible count of at most 2 even though the cap is 3.
			if ( srcOpeVisibleCount < 0 || MAX_S_OPE_VISIBLE < srcOpeVisibleCount
				|| srcOpeCount < srcOpeVisibleCount) throw new ArgumentException( "srcOpeVisibleCount");
			SrcOpeVisibleCount = srcOpeVisibleCount;

			if ( destOpeCount < 0 || MAX_D_OPE < destOpeCount ) throw new ArgumentException( "destOpeCount" );
			DestOpeCount = destOpeCount;

			if ( destOpeVisibleCount < 0 || MAX_D_OPE_VISIBLE < destOpeVisibleCount
				|| destOpeCount < destOpeVisibleCount) throw new ArgumentException( "destOpeVisibleCount");
			DestOpeVisibleCount = destOpeVisibleCount;

			// The accepted range is 0 to 255 inclusive.
			if ( instructionID < 0 || MAX_INST_COUNT < instructionID ) throw new ArgumentException( "instructionID" );
			InstructionID = instructionID;

		}
	}
}
