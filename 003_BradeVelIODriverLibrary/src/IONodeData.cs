using System;

namespace BradeVel.IODriver.Library
{
	/// <summary>
	/// IOツリー上の各ノードの情報を保持するクラスです。
	/// </summary>
	public abstract class IONodeData
	{
		/// <summary>
		/// clone this.
		/// </summary>
		/// <returns>return a new clone object.</returns>
		public abstract IONodeData Clone();
		
		/// <summary>
		/// set member variable from bytes array.
		/// </summary>
		/// <param name="index">set Index.</param>
		/// <param name="bytes">bytes data.</param>
		protected abstract void FromBytes(int index, byte[] bytes);

		/// <summary>
		/// convert bytes data from member variables.
		/// </summary>
		/// <returns>return bytes data.</returns>
		public abstract byte[] GetBytes();

		/// <summary>
		/// IOリストの属する階層です。
		/// </summary>
		public abstract int Level { get; }

		/// <summary>
		/// ノードの識別子です。
		/// </summary>
		public abstract int ID { get; set; }

		#region Variable ID(Virtual member)

		/// <summary>
		/// Stays -1 until a constructor or the Index setter assigns it, so -1 marks a node that was
		/// never given a position.
		/// </summary>
		protected int index = -1;

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public IONodeData(int index)
		{
			this.index = index;
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="bytes">bytes data</param>
		public IONodeData(int index, byte[] bytes)
		{
			// This calls an abstract member from the base constructor, so the derived FromBytes
			// runs before the derived class's own field initializers and constructor body; it must
			// not depend on them and is itself responsible for storing index.
			FromBytes(index, bytes);
		}

		/// <summary>
		/// Get or Set the variable ID.
		/// </summary>
		public virtual int VarID
		{
			// Nodes that do not carry a variable ID keep this default and throw on both get and
			// set, so callers should check IsUseVarID first.
			get
			{
				throw new Exception("変数IDを設定できるノードではありません。");
			}
			set
			{
				throw new Exception("変数IDを設定できるノードではありません。");
			}
		}

		/// <summary>
		/// node is know a valid variable ID.
		/// </summary>
		public virtual bool IsUseVarID
		{
			get
			{
				// Overrides that support VarID must also return true here, otherwise callers that
				// check first never touch VarID.
				return false;
			}
		}

		#endregion

		/// <summary>
		/// IO device's variable Offset.
		/// </summary>
		public virtual int DevOffset
		{
			get
			{
				// Defaults to 0 and ignores writes, so for a node type that does not override it,
				// a value set here is lost.
				return 0;
			}
			set
			{
			}
		}
		public virtual int BitNo
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		/// <summary>
		/// IO device's index number.
		/// </summary>
		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}
	}
}
