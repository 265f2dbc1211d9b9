// Writes the sample EXT file examples/settings/PRIVATO.ext with the project's own code (EXTFile,
// VARFile, the stand-in API and its PRIVATO device table): slot 1 "Line1" holds a VAR file with
// two worksheets, a structure, an array and a few variables. Run once from the repository root
// after a build:
//   D=004_BradeVelDriversPRIVATO/bin/Debug/net48; cp stubs/bin/Debug/net48/BradeVel.HostStubs.dll $D
//   mcs -out:/tmp/mk.exe -r:$D/BradeVel.BaseClasses.dll -r:$D/BradeVel.Drivers.PRIVATO.dll \
//       -r:$D/BradeVel.HostStubs.dll -r:System.Windows.Forms.dll examples/settings/MakePrivatoSample.cs
//   MONO_PATH=$D mono /tmp/mk.exe
using System;
using System.IO;
using BradeVel.Drivers;
using BradeVel.Drivers.PRIVATO;
using BradeVel.HostStubs;

class MakePrivatoSample
{
	static EXTFile ext;

	static VAREntry Var(string name, ushort worksheet, ushort type, string address, string comment)
	{
		byte[] item;
		if (ext.StringToDeviceItem(0, address, out item, type == 0) != 0)
			throw new Exception("bad address " + address);
		VAREntry e = new VAREntry();
		e.m_strVarName = name;
		e.m_usWorkSheet = worksheet;
		e.m_usDataType = type;
		e.m_ucBitPosition = (byte)(item[0] & 0x0f);
		e.m_ucDeviceType = item[2];
		e.m_ulAddress = BitConverter.ToUInt32(item, 4);
		e.m_strComment = comment;
		return e;
	}

	static void Main()
	{
		File.Delete("examples/settings/PRIVATO.ext");
		FileDriverAPI api = new FileDriverAPI("examples/settings/PRIVATO.txt", "stubs/devices/PRIVATO.txt");
		ext = new EXTFile();
		ext.LoadEXTFile(api, 31);

		byte[] blank;
		VARFile var = new VARFile();
		var.CreateVARFile(1, "Line1", 0, out blank);
		ext.SetExtFileData(1, blank);
		ext.SetModelName(1, "Line1");
		ext.AddRefModel(1);

		var.Initialize(ext, 1);
		VarWorksheet main = new VarWorksheet(), alarm = new VarWorksheet();
		main.m_strConfigurationName = "Cfg"; main.m_strResourceName = "Res"; main.m_strWorkSheetName = "Main";
		alarm.m_strConfigurationName = ""; alarm.m_strResourceName = "Res"; alarm.m_strWorkSheetName = "Alarm";
		var.m_stWorkSheetList = new VarWorksheet[] { main, alarm };
		var.m_WorkSheetCount = 2;

		bool modified; int motor, temps; string error;
		if (!var.AddDataType(false, new string[] { "Motor", "Speed", "INT", "Running", "BOOL", "Current", "REAL" }, out modified, out motor, false, out error)
			|| !var.AddDataType(true, new string[] { "Temps", "0", "9", "INT" }, out modified, out temps, false, out error))
			throw new Exception(error);

		// types: 0 BOOL, 1 INT, 2 DINT
		if (!var.SaveVARFile(new VAREntry[] {
			Var("Start", 0, 0, "%IX0.0", "Start button"),
			Var("Stop", 0, 0, "%IX0.1", "Stop button"),
			Var("Lamp", 0, 0, "%QX0.0", ""),
			Var("Setpoint", 0, 1, "%MW1.10", "Speed setpoint"),
			Var("Counter", 0, 2, "%MW1.100", "Parts made"),
			Var("Motor1", 0, (ushort)motor, "%MW1.200", "Main motor"),
			Var("Temperatures", 0, (ushort)temps, "%MW1.300", ""),
			Var("AlarmCode", 1, 1, "%MW1.400", "Last alarm") }))
			throw new Exception("save");
		ext.SaveEXTFile();
	}
}
