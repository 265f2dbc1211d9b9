using System;
using System.IO;
using PLCTransTool.Processors;

namespace PLCTransTool
{
    /// <summary>
    /// Start: PLCTransTool [settings file] [language] loads the maker and model settings (default
    /// PLCTransTool.xml beside the exe, language en) and lists them; a file it cannot read gives
    /// the error and exit code 1.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string filename = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PLCTransTool.xml");
            string language = args.Length > 1 ? args[1] : "en";
            TransInfo info = new TransInfo();
            try
            {
                info.LoadFromXml(filename, language);
            }
            catch (PLCTransToolException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(e.InnerException.Message);
                return 1;
            }
            foreach (MakerInfo maker in info.Makers)
            {
                Print(maker);
            }
            Console.WriteLine("Exec mode:");
            Print(info.ExecModeMaker);
            return 0;
        }

        static void Print(MakerInfo maker)
        {
            Console.WriteLine(maker.Name);
            foreach (Model model in maker.Models)
            {
                Console.WriteLine("  {0}, {1}: send [{2}] -> [{3}], recv [{4}] -> [{5}], exec [{6}] -> [{7}]", model.Name, model.ProcessType,
                    string.Join(", ", model.SendSrcExts), string.Join(", ", model.SendDestExts),
                    string.Join(", ", model.RecvSrcExts), string.Join(", ", model.RecvDestExts),
                    string.Join(", ", model.ExecSrcExts), string.Join(", ", model.ExecDestExts));
            }
        }
    }
}
