using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;

namespace BradeVel.Drivers
{
	/// <summary>
	/// The driver's settings XML, shipped beside the driver assembly and named after the last
	/// dot-part of its name (BradeVel.Drivers.PRIVATO.dll → PRIVATO.xml):
	///     &lt;Settings&gt;
	///       &lt;MaxVARCount&gt;2000&lt;/MaxVARCount&gt;
	///       &lt;MaxEXTFileSize&gt;262144&lt;/MaxEXTFileSize&gt;
	///       ...
	///     &lt;/Settings&gt;
	/// An element the file lacks reads as 0.
	/// </summary>
	public class XMLFile
	{
		/// <summary>Most variables in one VAR file (PRIVATO).</summary>
		public int m_MaxVARCount;

		/// <summary>Most tags in one tag data set (ROC_ETIP).</summary>
		public uint MaxTagCount { get; private set; }

		/// <summary>Most data bytes in the EXT file (EXTFile.m_ulMaxEXTFileSize).</summary>
		public uint MaxEXTFileSize { get; private set; }

		/// <summary>PLC version of a new tag data set (ROC_ETIP).</summary>
		public uint DefaultPLCVersion { get; private set; }

		/// <summary>Reads the settings XML of the calling (driver) assembly.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public XMLFile() : this(Assembly.GetCallingAssembly())
		{
		}

		/// <summary>Reads the settings XML of the given driver assembly (used by a host).</summary>
		public XMLFile(Assembly driverAssembly)
		{
			string strAssemblyName = driverAssembly.GetName().Name;
			string strDir = Path.GetDirectoryName(new Uri(driverAssembly.CodeBase).LocalPath);
			string strFile = Path.Combine(strDir, strAssemblyName.Substring(strAssemblyName.LastIndexOf('.') + 1) + ".xml");

			XmlDocument doc = new XmlDocument();
			doc.Load(strFile);
			m_MaxVARCount = (int)Read(doc, "MaxVARCount");
			MaxTagCount = Read(doc, "MaxTagCount");
			MaxEXTFileSize = Read(doc, "MaxEXTFileSize");
			DefaultPLCVersion = Read(doc, "DefaultPLCVersion");
		}

		private static uint Read(XmlDocument doc, string name)
		{
			XmlNode node = doc.DocumentElement.SelectSingleNode(name);
			return node == null ? 0 : uint.Parse(node.InnerText.Trim());
		}
	}
}
