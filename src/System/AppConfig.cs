/*
 * Stores and reads application settings in two ways. AppConfig goes through the executable's
 * standard configuration file, opening it fresh on every call. XMLSettings keeps values in its own
 * XML file, where each section is an element and each setting is a child element holding
 * HTML-encoded text. Every XMLSettings call loads the whole file, changes or reads it, and saves
 * it again, so nothing is cached between calls. Failures never throw: they return a default, false
 * or null, and the exception message is kept for GetError.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Xml;

namespace System
{
    public class AppConfig
    {
        /// <summary>
        /// A missing key gives sDefault; a key present with an empty value gives the empty string,
        /// not the default.
        /// </summary>
        public static string GetSetting(string sKey, string sDefault)
        {
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config.AppSettings.Settings[sKey] != null)
                return config.AppSettings.Settings[sKey].Value;
            return sDefault;
        }

        public static string GetSetting(string sKey)
        {
            return GetSetting(sKey, "");
        }

        /// <summary>
        /// Returns false instead of throwing when the configuration cannot be opened or saved.
        /// </summary>
        public static bool SetSetting(string sKey, string sValue)
        {
            try
            {
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // Remove setting
                config.AppSettings.Settings.Remove(sKey);
                // Create setting
                config.AppSettings.Settings.Add(sKey, sValue);
                // Modified mode writes only the changed settings back to the .config file.
                config.Save(ConfigurationSaveMode.Modified);
                // Makes later reads through ConfigurationManager.AppSettings in this process see
                // the new value rather than the copy cached at startup.
                ConfigurationManager.RefreshSection("appSettings");

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class XMLSettings
    {
        /// <summary>
        /// Message of the most recent caught exception; a later successful call does not clear it.
        /// </summary>
        private string m_sError = "";
        /// <summary>
        /// Default file used by every overload that takes no file path.
        /// </summary>
        private string m_sFilename = "";
        /// <summary>
        /// Default section used by the overloads that take only a node name.
        /// </summary>
        private string m_sSection = "";

        public XMLSettings()
        {
        }

        /// <summary>
        /// Builds the default file path from the executing assembly's code base. For example, a
        /// code base for C:\App\Tool.exe gives %LOCALAPPDATA%\Tool\Tool.Settings with
        /// useAppDataFolder set, or C:\App\Tool.Settings without it.
        /// </summary>
        public XMLSettings(string sFilename, string sSection = null, bool useAppDataFolder = true)
        {
            if (string.IsNullOrEmpty(sFilename))
            {
                var codebase = Assembly.GetExecutingAssembly().CodeBase;
                if (useAppDataFolder)
                {
                    string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    appDataPath = Path.Combine(appDataPath, Path.GetFileNameWithoutExtension(codebase));
                    if (!Directory.Exists(appDataPath))
                    {
                        // A directory that cannot be created is ignored here; the failure shows up
                        // later when reads or writes on the file fail.
                        try
                        {
                            Directory.CreateDirectory(appDataPath);
                        }
                        catch
                        {
                        }
                    }
                    m_sFilename = Path.Combine(appDataPath, Path.GetFileNameWithoutExtension(codebase) + ".Settings");
                }
                else
                {
                    m_sFilename = Path.ChangeExtension(new Uri(codebase).LocalPath, ".Settings");
                }
                // Strips a leftover URI prefix if one survives the path handling above.
                m_sFilename = m_sFilename.Replace("file:\\", "");
            }
            else
            {
                m_sFilename = sFilename;
            }

            // A null or empty section name falls back to "Settings".
            if (string.IsNullOrEmpty(sSection))
                m_sSection = "Settings";
            else
                m_sSection = sSection;
        }

        public string GetError()
        {
            return m_sError;
        }

        public string ReadValue(string xmlfile, string sSection, string sNodename, string sDefault)
        {
            return ReadValue(xmlfile, sSection, sNodename, sDefault, 0);
        }

        /// <summary>
        /// The XPath "//" + sSection matches section elements at any depth, in document order, and
        /// nSectionNumber picks one of them starting at 0. With two matching sections,
        /// nSectionNumber 2 gives 2 &lt; 3 and returns sDefault. A missing file, malformed XML or
        /// an invalid XPath name also return sDefault, after recording the error.
        /// </summary>
        public string ReadValue(string xmlfile, string sSection, string sNodename, string sDefault, int nSectionNumber)
        {
            try
            {
                string sValue = "";
                var doc = new XmlDocument();
                doc.Load(xmlfile);
                var root = doc.DocumentElement;
                XmlNodeList nodes = root.SelectNodes("//" + sSection);
                if (nodes == null || nodes.Count < nSectionNumber + 1)
                {
                    return sDefault;
                }
                // Only direct children of the chosen section that have the requested name are
                // looked at.
                nodes = nodes.Item(nSectionNumber).SelectNodes(sNodename);
                if (nodes == null || nodes.Count == 0)
                {
                    return sDefault;
                }
                // Takes the first matching node only; HtmlDecode reverses the HtmlEncode applied
                // in WriteValue.
                foreach (XmlNode node in nodes)
                {
                    sValue = HttpUtility.HtmlDecode(node.InnerXml);
                    break;
                }
                return sValue;
            }
            catch (Exception ex)
            {
                m_sError = ex.Message;
                return sDefault;
            }
        }

        /// <summary>
        /// The default is passed as a string so a missing value parses back to nDefault; text that
        /// is not an integer also yields nDefault.
        /// </summary>
        public int ReadValueInt(string sSection, string sNodename, int nDefault)
        {
            int nValue = nDefault;
            if (int.TryParse(ReadValue(m_sFilename, sSection, sNodename, nDefault.ToString()), out nValue))
            {
                return nValue;
            }
            return nDefault;
        }

        public string ReadValue(string sSection, string sNodename, string sDefault)
        {
            return ReadValue(m_sFilename, sSection, sNodename, sDefault);
        }

        public string ReadValue(string sNodename, string sDefault)
        {
            return ReadValue(m_sFilename, m_sSection, sNodename, sDefault);
        }

        public string ReadValue(string sNodename)
        {
            // A null default lets the caller tell a missing value from an empty one.
            return ReadValue(m_sFilename, m_sSection, sNodename, null);
        }

        public bool WriteValue(string xmlfile, string sSection, string sNodename, string sValue)
        {
            return WriteValue(xmlfile, sSection, sNodename, sValue, 0);
        }

        /// <summary>
        /// Creates the file, the section or the node when any of them is missing, then saves the
        /// whole document. Returns false on any failure and records the message.
        /// </summary>
        public bool WriteValue(string xmlfile, string sSection, string sNodename, string sValue, int nSectionNumber)
        {
            try
            {
                var doc = new XmlDocument();
                try
                {
                    doc.Load(xmlfile);
                }
                catch (FileNotFoundException)
                {
                    // Create the file
                    var textWriter = new XmlTextWriter(xmlfile, Encoding.UTF8) { Formatting = Formatting.Indented };
                    textWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                    // Root Element
                    textWriter.WriteStartElement("Root");
                    textWriter.Close();
                    doc.Load(xmlfile);
                }
                var root = doc.DocumentElement;

                // Get Section node
                XmlNodeList nodes;
                nodes = root.SelectNodes("//" + sSection);
                // Appends one new section directly under the root and then searches again, so the
                // new element is included in the list indexed by nSectionNumber.
                if (nodes == null || nodes.Count < nSectionNumber + 1)
                {
                    var n = doc.CreateElement(sSection);
                    root.AppendChild(n);
                    nodes = root.SelectNodes("//" + sSection);
                }
                XmlNode section = nodes.Item(nSectionNumber);

                // Get node
                nodes = section.SelectNodes(sNodename);
                if (nodes == null || nodes.Count == 0)
                {
                    XmlElement n = doc.CreateElement(sNodename);
                    // Round trip example: "a<b" is encoded to "a&lt;b", which InnerXml parses back
                    // to the text a<b; ReadValue then reads "a&lt;b" and decodes it to "a<b". A
                    // null value is stored as an empty element.
                    n.InnerXml = HttpUtility.HtmlEncode(sValue == null ? "" : sValue);
                    section.AppendChild(n);
                }
                else
                {
                    // When several nodes have the same name, all of them get the new value.
                    foreach (XmlNode node in nodes)
                    {
                        node.InnerXml = HttpUtility.HtmlEncode(sValue == null ? "" : sValue);
                    }
                }

                doc.Save(xmlfile);

                return true;
            }
            catch (Exception ex)
            {
                m_sError = ex.Message;
                return false;
            }
        }

        public bool WriteValue(string sSection, string sNodename, string sValue)
        {
            return WriteValue(m_sFilename, sSection, sNodename, sValue);
        }

        public bool WriteValue(string sNodename, string sValue)
        {
            return WriteValue(m_sFilename, m_sSection, sNodename, sValue);
        }

        /// <summary>
        /// Returns the name of each direct child of the root in order. Non-element children such as
        /// comments show up as "#comment". The result is null on error, which is different from an
        /// empty array.
        /// </summary>
        public string[] GetSectionsNames()
        {
            try
            {
                var doc = new XmlDocument();
                doc.Load(m_sFilename);
                var root = doc.DocumentElement;
                var max = root.ChildNodes.Count;
                string[] res = new string[max];
                for (int i = 0; i < max; i++)
                {
                    res[i] = root.ChildNodes[i].Name;
                }
                return res;
            }
            catch (Exception ex)
            {
                m_sError = ex.Message;
                return null;
            }
        }

        public bool RemoveSection(string sSection)
        {
            return RemoveSection(sSection, 0);
        }

        /// <summary>
        /// A section that does not exist counts as success. Only the nth match is removed, from
        /// whatever parent holds it.
        /// </summary>
        public bool RemoveSection(string sSection, int nSectionNumber)
        {
            try
            {
                var doc = new XmlDocument();
                doc.Load(m_sFilename);

                // Get Sections node
                XmlNodeList nodes;
                var root = doc.DocumentElement;
                nodes = root.SelectNodes("//" + sSection);
                if (nodes == null || nodes.Count < nSectionNumber + 1)
                    return true;    // Section not found. Ok, no action intended!

                // Remove Section node
                nodes[nSectionNumber].ParentNode.RemoveChild(nodes[nSectionNumber]);
                doc.Save(m_sFilename);

                return true;
            }
            catch (Exception ex)
            {
                m_sError = ex.Message;
                return false;
            }
        }

        public bool RemoveSectionNode(string sSection, string sNodeName)
        {
            return RemoveSectionNode(sSection, sNodeName, 0);
        }

        /// <summary>
        /// Removes every child of the chosen section that has the name sNodeName; a missing section
        /// or node counts as success.
        /// </summary>
        public bool RemoveSectionNode(string sSection, string sNodeName, int nSectionNumber)
        {
            try
            {
                var doc = new XmlDocument();
                doc.Load(m_sFilename);

                // Get Sections node
                XmlNodeList nodes;
                nodes = doc.DocumentElement.SelectNodes("//" + sSection);
                if (nodes == null || nodes.Count < nSectionNumber + 1)
                    return true;    // Section not found. Ok, no action intended!
                XmlNode section = nodes.Item(nSectionNumber);

                // Get node
                nodes = section.SelectNodes(sNodeName);
                if (nodes == null || nodes.Count == 0)
                    return true;    // Section not found. Ok, no action intended!
                foreach (XmlNode node in nodes)
                {
                    // Remove Section node
                    section.RemoveChild(node);
                }            
                doc.Save(m_sFilename);

                return true;
            }
            catch (Exception ex)
            {
                m_sError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns an empty array when the section or its children are missing, and null only when
        /// an exception was caught.
        /// </summary>
        public string[] GetNodeNames(string sSection, int nSectionNumber)
        {
            try
            {
                var doc = new XmlDocument();
                doc.Load(m_sFilename);

                // Get Sections node
                XmlNodeList nodes;
                nodes = doc.DocumentElement.SelectNodes("//" + sSection);
                if (nodes == null || nodes.Count < nSectionNumber + 1)
                    return new string[] { }; // Cannot get node names from nonexisting section
                XmlNode section = nodes.Item(nSectionNumber);

                // isolate names
                if (section == null || section.ChildNodes.Count == 0)
                    return new string[] { };

                var max = section.ChildNodes.Count;
                string[] res = new string[max];
                for (int i = 0; i < max; i++)
                {
                    res[i] = section.ChildNodes[i].Name;
                }
                return res;
            }
            catch (Exception ex)
            {
                m_sError = ex.Message;
                return null;
            }
        }

        public string[] GetNodeNames(string sSection)
        {
            return GetNodeNames(sSection, 0);
        }

        internal string GetFilename()
        {
            return m_sFilename;
        }
    }
}
