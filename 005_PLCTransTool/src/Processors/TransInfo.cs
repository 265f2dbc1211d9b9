/*
 * Loads maker and model definitions from an XML file into an array of MakerInfo, and takes display
 * names from a table of resource strings for one language. LoadFromXml first reads the data
 * entries under /trans/resource/{language} into a table that maps each name to its value. It then
 * walks the maker and model elements under /trans/setting and looks up each name attribute in that
 * table. ParseExtention turns extension attributes into arrays, and ParseProcessType turns the
 * type attribute into a ProcessType. Makers and ExecModeMaker are assigned only at the end of a
 * load that succeeds, and any failure is rethrown as a PLCTransToolException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using PLCTransTool.Properties;

namespace PLCTransTool.Processors
{
    public class TransInfo
    {
        public MakerInfo[] Makers;

        public MakerInfo ExecModeMaker;
        
        public TransInfo()
        {
        }

        public void LoadFromXml(string filename, string language)
        {
            try
            {
                XPathDocument document = new XPathDocument(filename);
                XPathNavigator navigator = document.CreateNavigator();
                // The language string is pasted straight into the XPath, so it must be a valid
                // element name, and only the first matching node is read.
                XPathNodeIterator iterator = navigator.Select("/trans/resource/" + language);
                Hashtable resources = new Hashtable();

                // read resource strings
                if (!iterator.MoveNext())
                {
                    throw new Exception("resource node not found.");
                }
                XPathNodeIterator dataIterator = iterator.Current.SelectChildren("data", "");
                while (dataIterator.MoveNext())
                {
                    string name = dataIterator.Current.GetAttribute("name", "");
                    // Entries with an empty name or no value child are skipped. MoveToChild moves
                    // the current navigator, and the MoveToParent call below returns it to the
                    // data element.
                    if ((name.Length != 0) && dataIterator.Current.MoveToChild("value", ""))
                    {
                        string value = dataIterator.Current.Value;
                        if (value.Length != 0)
                        {
                            // Hashtable.Add throws on a duplicate key, so a repeated data name
                            // fails the whole load.
                            resources.Add(name, value);
                        }
                        dataIterator.Current.MoveToParent();
                    }
                }

                // read maker info
                List<MakerInfo> list = new List<MakerInfo>();
                XPathNodeIterator makerIterator = navigator.Select("/trans/setting");
                if (!makerIterator.MoveNext())
                {
                    throw new Exception("setting node not found.");
                }
                makerIterator = makerIterator.Current.SelectChildren("maker", "");
                while (makerIterator.MoveNext())
                {
                    string name = makerIterator.Current.GetAttribute("name", "");
                    // A maker whose name is not in the resource table is dropped without error. A
                    // maker with no valid models is still added, with an empty model array.
                    if ((name.Length != 0) && resources.Contains(name))
                    {
                        string makerName = resources[name] as string;

                        List<Model> modelList = new List<Model>();
                        XPathNodeIterator modelIterator = makerIterator.Current.SelectChildren("model","");
                        while (modelIterator.MoveNext())
                        {
                            name = modelIterator.Current.GetAttribute("name", "");
                            if ((name.Length != 0) && resources.Contains(name))
                            {
                                string modelName = resources[name] as string;
                                string typeString = modelIterator.Current.GetAttribute("type", "");
                                // A model needs a type attribute and send, recv and exec children,
                                // or it is skipped without error. Each MoveToChild is paired with
                                // a MoveToParent so that the next lookup starts again from the
                                // model element.
                                if ((typeString.Length != 0) && modelIterator.Current.MoveToChild("send", ""))
                                {
                                    string[] sendSrcExts = ParseExtention(modelIterator.Current.GetAttribute("src_ext", ""));
                                    string[] sendDstExts = ParseExtention(modelIterator.Current.GetAttribute("dest_ext", ""));
                                    modelIterator.Current.MoveToParent();

                                    if (modelIterator.Current.MoveToChild("recv", ""))
                                    {
                                        string[] recvSrcExts = ParseExtention(modelIterator.Current.GetAttribute("src_ext", ""));
                                        string[] recvDstExts = ParseExtention(modelIterator.Current.GetAttribute("dest_ext", ""));
                                        modelIterator.Current.MoveToParent();

                                        if (modelIterator.Current.MoveToChild("exec", ""))
                                        {
                                            string[] execSrcExts = ParseExtention(modelIterator.Current.GetAttribute("src_ext", ""));
                                            string[] execDstExts = ParseExtention(modelIterator.Current.GetAttribute("dest_ext", ""));
                                            modelIterator.Current.MoveToParent();

                                            // ParseProcessType throws on an unknown type, which
                                            // aborts the whole load rather than skipping only this
                                            // model.
                                            modelList.Add(new Model(modelName, sendSrcExts, sendDstExts, recvSrcExts, recvDstExts, execSrcExts, execDstExts, ParseProcessType(typeString)));
                                        }
                                    }
                                }
                            }
                        }
                        list.Add(new MakerInfo(makerName, modelList.ToArray()));
                    }

                }
                Makers = list.ToArray();
                // ExecModeMaker comes from compiled resource strings, not from the XML. Its single
                // model has empty extension lists and uses CopyOnly.
                ExecModeMaker = new MakerInfo(Resources.RESSTR_ExecMode_MakerName_Yasukawa, new Model[]{ new Model(Resources.RESSTR_ExecMode_ModelName_MP2000, new string[]{}, new string[]{}, new string[]{}, new string[]{}, new string[]{}, new string[]{}, ProcessType.CopyOnly)});
            }
            catch (Exception e)
            {
                // Every failure, including a missing node, is reported with the same message, and
                // the cause is kept as the inner exception.
                throw new PLCTransToolException(Resources.MSG_FileError, e);
            }
        }

        /// <summary>
        /// The match is case-sensitive, so "zip" or an empty string throws.
        /// </summary>
        public ProcessType ParseProcessType(string str)
        {
            switch (str)
            {
                case "COPY": return ProcessType.CopyOnly;
                case "LZH": return ProcessType.LhaCompress;
                case "ZIP": return ProcessType.ZipCompress;
                default :
                    throw new Exception("XML parse error! unknown type: " + str);
            }
        }

        private string[] ParseExtention(string str)
        {
            // GetAttribute returns an empty string for a missing attribute, so a missing src_ext
            // or dest_ext gives an empty array.
            if (str == string.Empty)
            {
                return new string[] { };
            }
            string[] splitted = str.Split('|');
            List<string> array = new List<string>();
            foreach (string ext in splitted)
            {
                // A part is kept only if it has no character that is invalid in file names, and it
                // is trimmed only after that check. For example, " .lzh|.bin " gives [".lzh",
                // ".bin"], while "a||b" keeps an empty entry between them.
                if(ext.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) == -1)
                {
                    array.Add(ext.Trim());
                }
            }
            return array.ToArray();
        }
    }
}
