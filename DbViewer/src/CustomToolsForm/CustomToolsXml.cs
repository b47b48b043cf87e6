using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DbViewer.CustomToolsForm
{
    /// <summary>
    /// The Custom Tools scripts, kept in CustomTools.xml beside the program. A missing file is an
    /// empty list.
    /// </summary>
    public class CustomToolsXml
    {
        /// <summary>
        /// _instance is assigned before the file is read, so if reading throws, later calls get the
        /// empty list.
        /// </summary>
        private static CustomToolsXml _instance = null;
        private List<Script> _customToolsEntry = new List<Script>();

        private static string FileName
        {
            // The file sits beside the executable, so Save needs write access to that folder.
            get { return Application.StartupPath + @"\CustomTools.xml"; }
        }

        private static XmlSerializer Serializer
        {
            // The root element is named CustomTools, and the entries sit under it; an existing
            // file must have that shape to load.
            get { return new XmlSerializer(typeof(List<Script>), new XmlRootAttribute("CustomTools")); }
        }

        public static CustomToolsXml Instance
        {
            get
            {
                // The file is read once per run, so later changes to it on disk are not seen.
                if (_instance == null)
                {
                    _instance = new CustomToolsXml();
                    if (File.Exists(FileName))
                    {
                        using (FileStream f = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                        {
                            _instance._customToolsEntry = (List<Script>)Serializer.Deserialize(f);
                        }
                    }
                }
                return _instance;
            }
        }

        public List<Script> CustomToolsEntry
        {
            get { return _customToolsEntry; }
        }

        /// <summary>
        /// The script of the first entry with the title, or null.
        /// </summary>
        public string GetScript(string title)
        {
            foreach (Script s in _customToolsEntry)
            {
                // Exact, case-sensitive match.
                if (s.title == title)
                    return s.javaScript;
            }
            return null;
        }

        public void Save()
        {
            // FileMode.Create truncates the file, and every entry is written again.
            using (FileStream f = new FileStream(FileName, FileMode.Create, FileAccess.Write))
            {
                Serializer.Serialize(f, _customToolsEntry);
            }
        }
    }
}
