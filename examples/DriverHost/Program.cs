// Example host: does the editor's part for one driver, with the stand-in API of stubs/.
//   DriverHost <driver assembly> <group> <settings file> [DriverID]
//       shows the driver's page NewGUI(DriverID, group) with OK/Cancel; OK saves the page
//       (DoDataExchange(true)), writes the settings file and prints the page's summary.
//   DriverHost <driver assembly> summary <key> <settings file>
//       prints GetPropertySummary(0, key), e.g. key [sio,summary].
//   DriverHost <PRIVATO assembly> var <settings file> <model>
//       PRIVATO's variable list on EXT slot <model> (see ShowVarList).
// Both print the driver and maker names first. The device table of the stand-in codec is
// devices/<DRIVERNAME>.txt beside the stand-in assembly (DRIVERNAME: the driver's namespace
// without "BradeVel.Drivers.").
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.Drivers;
using BradeVel.HostStubs;

namespace BradeVel.Examples.DriverHost
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length < 3 || ((args[1] == "summary" || args[1] == "var") && args.Length < 4))
			{
				Console.Error.WriteLine("usage: DriverHost <driver assembly> <group> <settings file> [DriverID]");
				Console.Error.WriteLine("       DriverHost <driver assembly> summary <key> <settings file>");
				Console.Error.WriteLine("       DriverHost <PRIVATO assembly> var <settings file> <model>");
				return 2;
			}
			if (args[1] == "var")
			{
				return ShowVarList(Assembly.LoadFrom(args[0]), args[2], ushort.Parse(args[3]));
			}
			Type type = Array.Find(Assembly.LoadFrom(args[0]).GetExportedTypes(), t => t.IsSubclassOf(typeof(DriverProperty)));
			DriverProperty driver = (DriverProperty)Activator.CreateInstance(type);
			string driverName = type.Namespace.Substring(type.Namespace.LastIndexOf('.') + 1);
			string table = FileDriverAPI.DeviceTableFile(driverName);
			string settings = (args[1] == "summary") ? args[3] : args[2];
			FileDriverAPI api = new FileDriverAPI(settings, File.Exists(table) ? table : null);
			uint id = (args[1] != "summary" && args.Length > 3) ? uint.Parse(args[3]) : 0;
			DriverProperty.SetDriverAPI(id, api);

			Console.WriteLine("Driver: {0}", driver.GetPropertyName(id));
			Console.WriteLine("Maker: {0}", driver.GetPropertyMakerName(id));
			switch (args[1])
			{
				case "summary":
					object summary = driver.GetPropertySummary(id, args[2]);
					if (summary == null)
					{
						Console.Error.WriteLine("no summary for {0}", args[2]);
						return 1;
					}
					Console.Write(summary);
					return 0;
				default:
					return ShowPage(driver, api, id, args[1], settings, driverName);
			}
		}

		private static int ShowPage(DriverProperty driver, FileDriverAPI api, uint id, string group, string settings, string driverName)
		{
			DriverControl page = driver.NewGUI(id, group) as DriverControl;
			if (page == null)
			{
				Console.Error.WriteLine("no page for group {0}", group);
				return 1;
			}
			Form form = new Form();
			form.Text = driverName + " - " + group;
			form.StartPosition = FormStartPosition.CenterScreen;
			form.ClientSize = new Size(Math.Max(page.Width, 200), page.Height + 40);
			page.Location = new Point(0, 0);
			Button ok = new Button();
			ok.Text = "OK";
			ok.Location = new Point(form.ClientSize.Width - 170, page.Height + 8);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.Click += delegate { form.Close(); };
			cancel.Location = new Point(form.ClientSize.Width - 85, page.Height + 8);
			form.Controls.AddRange(new Control[] { page, ok, cancel });
			form.AcceptButton = ok;
			form.CancelButton = cancel;

			bool saved = false;
			ok.Click += delegate
			{
				object model = api["[node],model"];
				uint result = page.DoDataExchange(true);
				if (result != 0)
				{
					Console.Error.WriteLine("not saved: the page refused its values ({0})", result);
					return;
				}
				// A page writes -1 into [node],model when the node keeps its model, -2 when its data
				// was renamed as well: the node's model stays.
				string marker = api["[node],model"] as string;
				if (marker == "-1" || marker == "-2")
				{
					api["[node],model"] = model;
				}
				api.Save();
				saved = true;
				Console.WriteLine("saved {0}", settings);
				Console.Write(page.GetSummary());
				form.Close();
			};
			Application.Run(form);
			return saved ? 0 : 1;
		}

		/// <summary>
		/// PRIVATO's variable list, which no page of the repository opens: does what the driver's
		/// machine page would. Loads the EXT file that the settings name (@string@extfile), puts a
		/// new VAR file into slot model if it is empty (referenced once, as by the node that takes
		/// it), opens VAREntryList on the slot and, on OK with changes, stores the slot's (possibly
		/// new) name and saves the EXT file.
		/// </summary>
		private static int ShowVarList(Assembly assembly, string settings, ushort model)
		{
			string driverName = assembly.GetName().Name.Substring(assembly.GetName().Name.LastIndexOf('.') + 1);
			string table = FileDriverAPI.DeviceTableFile(driverName);
			FileDriverAPI api = new FileDriverAPI(settings, File.Exists(table) ? table : null);
			XMLFile xml = new XMLFile(assembly);
			EXTFile ext = new EXTFile();
			ext.m_ulMaxEXTFileSize = xml.MaxEXTFileSize;
			ext.LoadEXTFile(api, 31);
			if (!ext.IsValidModel(model))
			{
				Type varFile = Array.Find(assembly.GetExportedTypes(), t => t.Name == "VARFile");
				object[] create = { model, "VAR" + model, (ushort)0, null };
				varFile.GetMethod("CreateVARFile").Invoke(Activator.CreateInstance(varFile), create);
				ext.SetExtFileData(model, (byte[])create[3]);
				ext.SetModelName(model, "VAR" + model);
				ext.AddRefModel(model);
			}

			Type type = Array.Find(assembly.GetExportedTypes(), t => t.Name == "VAREntryList");
			using (Form list = (Form)Activator.CreateInstance(type))
			{
				if (!(bool)type.GetMethod("Initialize").Invoke(list, new object[] { ext, xml, model, ext.GetModelName(model), true, true }))
				{
					Console.Error.WriteLine("slot {0} holds no VAR file", model);
					return 1;
				}
				if (list.ShowDialog() != DialogResult.OK || !(bool)type.GetMethod("IsFileChanged").Invoke(list, null))
				{
					Console.WriteLine("nothing saved");
					return 1;
				}
				string name = (string)type.GetField("m_strVARFileName").GetValue(list);
				ext.SetModelName(model, name);
				ext.SaveEXTFile();
				Console.WriteLine("saved slot {0} \"{1}\" to {2} (GetFileChanged {3})", model, name, api["@string@extfile"],
					type.GetMethod("GetFileChanged").Invoke(list, null));
				return 0;
			}
		}
	}
}
