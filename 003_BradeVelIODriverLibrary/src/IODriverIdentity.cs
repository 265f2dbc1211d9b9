using System;
using System.Windows.Forms;

namespace BradeVel.IODriver.Library
{
	/// <summary>
	/// I/Oドライバの識別子です。
	/// </summary>
	public sealed class IODriverIdentity
	{
		/// <summary>
		/// System内で一意な識別子を取得します。
		/// </summary>
		public readonly byte TypeID;

		/// <summary>
		/// I/Oドライバ開発会社名を取得します。 文字列長が 32 以下の必要があります。
		/// </summary>
		public readonly string MakerName;

		/// <summary>
		/// Configファイルの名称がスロット固有なので、スロットを持つドライバのみ Configファイルを使用するようにしました。<br></br>
		/// falseだと、Config機能を一切 使用しなくなります。明示的に SetConfigData() しないためDirtyが存在する場合でも<br></br>
		/// Saveしても Configファイル名が存在しないためメッセージボックスが表示されません。<br></br>
		/// <list>
		/// <item>
		/// <description>true: スロットを持つ/Configファイルを使用する。</description>
		/// </item>
		/// <item>
		/// <description>false: スロットを持たない/Configファイルを使用しないとき。</description>
		/// </item>
		/// </list>
		/// </summary>
		public readonly bool UseConfig;

		/// <summary>
		/// メーカーコードを取得します。 文字列長は 6 の必要があります。
		/// </summary>
		public readonly string MakerCode;

		/// <summary>
		/// サポートできるマシンタイプをビット表現で取得します。
		/// </summary>
		public readonly long SupportMachineType;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="typeID">System内で一意な識別子を指定します。</param>
		/// <param name="makerName">I/Oドライバ開発会社名を指定します。</param>
		/// <param name="useConfig">Configファイルを使用するかどうかを指定します。</param>
		/// <param name="makerCode">メーカーコードを指定します。</param>
		/// <param name="supportMachineType">サポートできるマシンタイプをビット表現で指定します。</param>
		public IODriverIdentity(byte typeID, string makerName, bool useConfig, string makerCode, long supportMachineType)
		{
			// Passing a null makerName or makerCode throws NullReferenceException here rather than
			// ArgumentException.
			if ( makerName.Length > 32) throw new ArgumentException("A maker name is too long.", "makerName");
			if ( makerCode.Length != 6 ) throw new ArgumentException("Invalid MakerCode.", "makerCode");
			TypeID = typeID;
			MakerName = makerName;
			UseConfig = useConfig;
			MakerCode = makerCode;
			SupportMachineType = supportMachineType;
		}

		/// <summary>
		/// MakerCode プロパティの第2、3バイトを int 型として取得します。(読み取り専用)
		/// </summary>
		/// <value>コード省略時は -1</value>
		public int MakerCodeCountry
		{
			get
			{
				// The constructor already enforces a length of 6, so this check and the -1 result
				// only apply if that rule is ever relaxed.
				if ( MakerCode.Length != 6 ) return -1;
				try{
					// Characters 2 and 3; for example, "A12345" gives "12", which is 12.
					// Non-digits make byte.Parse throw, which results in -1.
					string StrCountryCode = MakerCode.Substring(1,2);
					return byte.Parse(StrCountryCode);
				}catch{
					return -1;
				}
			}
		}

		/// <summary>
		/// MakerCode プロパティの第4〜6バイトを int 型として取得します。(読み取り専用)
		/// </summary>
		/// <value>コード省略時は -1</value>
		public int MakerCodeCore
		{
			get
			{
				if ( MakerCode.Length != 6 ) return -1;
				try{
					// Characters 4 to 6; for example, "A12345" gives "345", which is 345. A parse
					// failure results in -1.
					string StrCoreCode = MakerCode.Substring(3,3);
					return (int)uint.Parse(StrCoreCode);
				}catch{
					return -1;
				}
			}
		}
	}
}
