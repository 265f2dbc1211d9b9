/*
 * Tests how TransInfo reads the tool's XML settings. A resource section for each language maps
 * maker and model keys to display names. A setting section lists makers and their models, each
 * with a process type and send, receive and exec extension lists. Load writes the XML to a
 * temporary file, loads it for one language and always deletes the file. A load failure is
 * expected to surface as a PLCTransToolException that carries the fixed file error message and
 * wraps the cause.
 */
using System;
using System.IO;
using PLCTransTool;
using PLCTransTool.Processors;
using PLCTransTool.Properties;
using Xunit;

namespace BradeVel.Tests
{
	public class PLCTransToolTests
	{
		/// <summary>
		/// English resource section mapping keys M, A and B to display names.
		/// </summary>
		const string Res = "<resource><en>"
			+ "<data name='M'><value>Maker</value></data>"
			+ "<data name='A'><value>Model A</value></data>"
			+ "<data name='B'><value>Model B</value></data>"
			+ "</en></resource>";
		/// <summary>
		/// A complete set of the three extension elements, each mapping prg to prg.
		/// </summary>
		const string Exts = "<send src_ext='prg' dest_ext='prg'/><recv src_ext='prg' dest_ext='prg'/><exec src_ext='prg' dest_ext='prg'/>";

		static TransInfo Load(string xml, string language = "en")
		{
			string path = Path.GetTempFileName();
			try
			{
				File.WriteAllText(path, xml);
				TransInfo info = new TransInfo();
				info.LoadFromXml(path, language);
				return info;
			}
			finally
			{
				// The file is deleted even when LoadFromXml throws.
				File.Delete(path);
			}
		}

		[Fact]
		public void LoadsShippedSettingsWithMakersModelsAndExecModeMaker()
		{
			TransInfo info = new TransInfo();
			// The shipped settings file, read from the test output folder.
			info.LoadFromXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PLCTransTool.xml"), "en");

			Assert.Equal(new[] { "Yasukawa", "Generic" }, Array.ConvertAll(info.Makers, m => m.Name));
			Model[] models = info.Makers[0].Models;
			Assert.Equal(new[] { "MP2000", "MP2000 LZH" }, Array.ConvertAll(models, m => m.Name));
			Assert.Equal(ProcessType.CopyOnly, models[0].ProcessType);
			// Extension lists are split into arrays: model 1 sends prg and dat as lzh and receives
			// them back.
			Assert.Equal(ProcessType.LhaCompress, models[1].ProcessType);
			Assert.Equal(new[] { "prg", "dat" }, models[1].SendSrcExts);
			Assert.Equal(new[] { "lzh" }, models[1].SendDestExts);
			Assert.Equal(new[] { "lzh" }, models[1].RecvSrcExts);
			Assert.Equal(new[] { "prg", "dat" }, models[1].RecvDestExts);
			Assert.Equal(new[] { "lzh" }, models[1].ExecSrcExts);
			Assert.Equal(new[] { "prg" }, models[1].ExecDestExts);
			Assert.Equal(ProcessType.ZipCompress, info.Makers[1].Models[0].ProcessType);

			// The exec-mode maker is kept apart from Makers. It has one model, with the copy
			// process and empty extension lists.
			Assert.Equal(Resources.RESSTR_ExecMode_MakerName_Yasukawa, info.ExecModeMaker.Name);
			Model exec = Assert.Single(info.ExecModeMaker.Models);
			Assert.Equal("MP2000", exec.Name);
			Assert.Equal(ProcessType.CopyOnly, exec.ProcessType);
			Assert.Empty(exec.SendSrcExts);
		}

		[Theory]
		[InlineData("<trans><setting>", "en", "")]
		[InlineData("<trans>" + Res + "<setting/></trans>", "de", "resource node not found.")]
		[InlineData("<trans>" + Res + "</trans>", "en", "setting node not found.")]
		[InlineData("<trans>" + Res + "<setting><maker name='M'><model name='A' type='zip'>" + Exts + "</model></maker></setting></trans>", "en", "XML parse error! unknown type: zip")]
		[InlineData("<trans><resource><en><data name='M'><value>x</value></data><data name='M'><value>y</value></data></en></resource><setting/></trans>", "en", "")]
		public void BadFileGivesToolErrorWrappingTheCause(string xml, string language, string cause)
		{
			// Rows: truncated XML, a language with no resource section, no setting section, an
			// unknown type, and a duplicate resource key. An empty cause only requires that some
			// inner exception exists.
			PLCTransToolException e = Assert.Throws<PLCTransToolException>(() => Load(xml, language));
			Assert.Equal(Resources.MSG_FileError, e.Message);
			// The message is also checked as literal English text.
			Assert.Equal("The settings file could not be read.", e.Message);
			Assert.NotNull(e.InnerException);
			if (cause.Length != 0)
			{
				Assert.Equal(cause, e.InnerException.Message);
			}
		}

		[Fact]
		public void ProcessTypeMatchesExactNames()
		{
			TransInfo info = new TransInfo();
			// Matching is exact: "LZH" is known, while mixed-case "Zip" and an empty name throw a
			// plain Exception.
			Assert.Equal(ProcessType.LhaCompress, info.ParseProcessType("LZH"));
			Assert.Throws<Exception>(() => info.ParseProcessType("Zip"));
			Assert.Throws<Exception>(() => info.ParseProcessType(""));
		}

		[Fact]
		public void ExtensionListsDropPartsWithInvalidCharactersAndTrimTheRest()
		{
			TransInfo info = Load("<trans>" + Res + "<setting><maker name='M'><model name='A' type='COPY'>"
				+ "<send src_ext=' a | b/c |d ' dest_ext=''/><recv src_ext='x' dest_ext='y'/><exec src_ext='e' dest_ext='f'/>"
				+ "</model></maker></setting></trans>");

			Model model = info.Makers[0].Models[0];
			// The source list splits on "|" and each part is trimmed. "b/c" holds a character not
			// allowed and is dropped, and an empty dest_ext gives an empty list.
			Assert.Equal(new[] { "a", "d" }, model.SendSrcExts);
			Assert.Empty(model.SendDestExts);
		}

		[Fact]
		public void MakersAndModelsWithoutResourceTypeOrChildrenAreSkipped()
		{
			TransInfo info = Load("<trans>" + Res + "<setting>"
				+ "<maker name='Unknown'><model name='A' type='COPY'>" + Exts + "</model></maker>"
				+ "<maker name='M'>"
				+ "<model name='Unknown' type='COPY'>" + Exts + "</model>"
				+ "<model name='A'>" + Exts + "</model>"
				+ "<model name='A' type='COPY'><send src_ext='prg' dest_ext='prg'/><recv src_ext='prg' dest_ext='prg'/></model>"
				+ "<model name='B' type='ZIP'>" + Exts + "</model>"
				+ "</maker><maker name='M'/></setting></trans>");

			// Skipped: the maker with no resource name, the model with no resource name, the model
			// without a type, and the model lacking its exec element, so only B survives. The
			// second maker M has no models and is kept empty.
			Assert.Equal(2, info.Makers.Length);
			Assert.Equal("Model B", Assert.Single(info.Makers[0].Models).Name);
			Assert.Empty(info.Makers[1].Models);
		}
	}
}
