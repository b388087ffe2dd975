/*
 * Keeps a table of text cells in an XML document held in memory. The document has a Profile
 * element with the counts, record name, tag and version, a Header element with one ColumnN entry
 * per column, and a Params element with one record element per row. Each record's children are
 * named after the column names. Create builds a new writable document and Open loads one from
 * disk; most accessors do nothing until one of them succeeds, and setters also refuse in read-only
 * mode. Edits stay in memory until Flush saves the whole document to the stored path, and Close
 * drops everything so that another Open can follow.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using LabUtility = MarkProess.Global;

namespace LabStocks
{
    /// <summary>
    /// An instance holds at most one document. Open returns false while one is open, but Create
    /// replaces the current state without checking.
    /// </summary>
    public class FileXml
    {
        /// <summary>
        /// Gate for almost every public method. It is set only by a successful Create or Open and
        /// cleared by Close or by a failing Create.
        /// </summary>
        private bool m_bOpened = false;
        /// <summary>
        /// Starts true, so nothing can be written before Create, or Open with bReadOnly false,
        /// clears it.
        /// </summary>
        private bool m_bReadOnly = true;
        private XmlDocument m_doc = null;
        /// <summary>
        /// References into m_doc for the Profile, Header and Params sections. After Open, any of
        /// them may be null when the file lacks that section, and the file then counts as not
        /// opened.
        /// </summary>
        private XmlElement m_profile = null;
        private XmlElement m_header = null;
        private XmlElement m_data = null;
        private string m_strFilePath = null;
        /// <summary>
        /// Comes from Create or the profile's Rows element. Reorganize builds exactly this many
        /// records, while the stored record count is whatever Params actually holds.
        /// </summary>
        private int m_nRowCount = 0;
        /// <summary>
        /// Only reported back by GetColumnCount. Reorganize and the header lookups use the actual
        /// Header children instead.
        /// </summary>
        private int m_nColCount = 0;
        /// <summary>
        /// Element name used for every record under Params when Reorganize rebuilds them.
        /// </summary>
        private string m_strRecordName = null;
        private string m_strTag = null;

        // Current version of File Format
        private const int CUR_FILE_VERSION = ((1 << 24) + (1 << 12) + 1);
        /// <summary>
        /// Written to the profile by Create and Flush, replaced by the file's value in Open, and
        /// set to 0 by Close.
        /// </summary>
        private int m_nVersion = CUR_FILE_VERSION;

        /// <summary>
        /// Close only clears fields and flags, so an unflushed document is simply lost here.
        /// </summary>
        ~FileXml()
        {
            Close();
        }

        /// <summary>
        /// Creates the element in m_doc, so m_doc must already exist. strName must be a valid XML
        /// name, otherwise CreateElement throws an XmlException that the caller's catch turns into
        /// an error.
        /// </summary>
        private XmlElement AddChild(XmlElement parent, string strName, string strValue)
        {
            XmlElement child = m_doc.CreateElement(strName);
            child.InnerText = strValue;
            parent.AppendChild(child);
            return child;
        }

        private XmlElement AddChild(XmlElement parent, string strName, int nValue)
        {
            return AddChild(parent, strName, nValue.ToString());
        }

        /// <summary>
        /// double and float text comes from ToString under the current culture, so the decimal
        /// separator depends on the machine.
        /// </summary>
        private XmlElement AddChild(XmlElement parent, string strName, double nValue)
        {
            return AddChild(parent, strName, nValue.ToString());
        }

        private XmlElement AddChild(XmlElement parent, string strName, float nValue)
        {
            return AddChild(parent, strName, nValue.ToString());
        }
        

        private XmlElement AddChild(XmlElement parent, string strName, byte nValue)
        {
            return AddChild(parent, strName, nValue.ToString());
        }


        /// <summary>
        /// bool.ToString writes "True" or "False". GetFieldBool accepts these because it compares
        /// without regard to case.
        /// </summary>
        private XmlElement AddChild(XmlElement parent, string strName, bool bValue)
        {
            return AddChild(parent, strName, bValue.ToString());
        }

        /// <summary>
        /// Builds a fresh document in memory but writes nothing to disk until Flush. For example,
        /// rows 2 and cols 3 give header entries Column0 to Column2 named name0 to name2, and two
        /// records each with empty children name0, name1 and name2. strFilePath is only stored, and
        /// if it is null Flush later returns false.
        /// </summary>
        public bool Create(string strFilePath, string strTag, string strRecordName, int rows, int cols, out string strError)
        {
            strError = "";           

            // The record name becomes an element name for every row, so an empty one is rejected
            // before anything is built.
            if (string.IsNullOrEmpty(strRecordName))
            {
                strError = "Record name should not be empty";
                return false;
            }

            // Zero rows or columns is rejected, so a new document always has at least one record
            // with one field.
            if (rows <= 0 || cols <= 0)
            {
                strError = "Both rows and cols should be greater than zero.";
                return false;
            }

            try
            {
                // Create an instance of XmlDocument.
                m_doc = new XmlDocument();

                // Create an XML declaration.
                XmlDeclaration xmldecl = m_doc.CreateXmlDeclaration("1.0", "utf-8", "yes");

                // Add the new nodes to the document.
                m_doc.AppendChild(xmldecl);

                // Create and add another element node to the document.
                XmlElement e = m_doc.CreateElement("Syvelia");
                m_doc.AppendChild(e);

                // The root attributes are fixed text. Their "1.0" is separate from the numeric
                // Version kept in the profile.
                XmlAttribute attr = m_doc.CreateAttribute("Remarks");
                attr.Value = "This document is created with Talnetro";
                e.Attributes.Append(attr);

                attr = m_doc.CreateAttribute("Version");
                attr.Value = "1.0";
                e.Attributes.Append(attr);

                // -------- Profile --------
                m_profile = m_doc.CreateElement("Profile");

                AddChild(m_profile, "Rows", rows);
                AddChild(m_profile, "Cols", cols);
                AddChild(m_profile, "RecordName", strRecordName);
                AddChild(m_profile, "Tag", strTag);
                // Rows and Cols written here are not rewritten by Flush, and Open reads them back
                // as the row and column counts.
                AddChild(m_profile, "Version", CUR_FILE_VERSION);

                e.AppendChild(m_profile);

                m_header = m_doc.CreateElement("Header");
                e.AppendChild(m_header);

                // Default column names follow the index, such as name0 and name1. Renaming a
                // column later affects record fields only after Reorganize.
                for (int i = 0; i < cols; i++)
                {
                    string strColElement = "Column" + i.ToString();
                    XmlElement c = m_doc.CreateElement(strColElement);
                    AddChild(c, "Name", "name" + i.ToString());
                    AddChild(c, "Title", "title" + i.ToString());
                    AddChild(c, "Visible", true);
                    AddChild(c, "ReadOnly", false);
                    m_header.AppendChild(c);
                }

                m_data = m_doc.CreateElement("Params");
                e.AppendChild(m_data);

                m_nRowCount = rows;
                m_nColCount = cols;
                m_strRecordName = strRecordName;
                m_strTag = strTag;

                // The flags must be set before Reorganize, because Reorganize returns at once
                // unless the file is opened and writable.
                m_bReadOnly = false;
                m_bOpened = true;
                m_nVersion = CUR_FILE_VERSION;
                m_strFilePath = strFilePath;

                // Fills Params with m_nRowCount empty records using the header just built.
                Reorganize();

                return true;
            }
            catch (System.Exception ex)
            {
                // An exception from Reorganize arrives here after m_bOpened was already set, so the
                // flag is reset. The document fields stay assigned but unused.
                m_bOpened = false;
                // XmlException from an invalid element name, or any other exception, ends up here
                // as the message text.
                strError = ex.Message;
                return false;
            }
        }

        // Only create enough data records.
        public void Reorganize()
        {
            // Discards every record and rebuilds m_nRowCount empty ones, each with one child per
            // header entry named after that entry's Name text. All field values are lost, so
            // callers that have renamed columns or the record name must call this before filling
            // in data.
            if (!m_bOpened)
                return;

            if (m_bReadOnly)
                return;

            LabUtility.Assert(m_data != null);
            LabUtility.Assert(!string.IsNullOrEmpty(m_strRecordName));

            // RemoveAll also strips attributes from Params, not only its child records.
            m_data.RemoveAll();

            XmlNodeList headers = m_header.ChildNodes;

            for (int row = 0; row < m_nRowCount; row++)
            {
                XmlElement rowElement = m_doc.CreateElement(m_strRecordName);
                m_data.AppendChild(rowElement);

                foreach (XmlNode node in headers)
                {
                    XmlElement nodeElement = (XmlElement)node;

                    // The column's Name text is used directly as the field's element name, so a
                    // name that is not a valid XML name makes CreateElement throw.
                    string strColName = nodeElement.SelectSingleNode("Name").InnerText;
                    AddChild(rowElement, strColName, "");
                }
            }


        }

        public bool IsOpened()
        {
            return m_bOpened;
        }

        /// <summary>
        /// Returns false without an error message when the file is not opened, is read-only, or has
        /// no path. strError is set only when an exception occurs.
        /// </summary>
        public bool Flush(out string strError)
        {
            strError = "";

            if (!m_bOpened)
                return false;

            if (m_bReadOnly)
                return false;

            try
            {
                XmlWriterSettings xws = new XmlWriterSettings();
                xws.Encoding = Encoding.UTF8;
                xws.Indent = true;
                xws.IndentChars = "    ";

                // Update the profile
                if (m_profile != null)
                {
                    // Copies the name, tag and version from the fields into the profile, so
                    // SetRecordName and SetFileTag reach the file only through this step. Rows and
                    // Cols are left as they are.
                    m_profile.SelectSingleNode("RecordName").InnerText = m_strRecordName;
                    m_profile.SelectSingleNode("Tag").InnerText = m_strTag;
                    m_profile.SelectSingleNode("Version").InnerText = m_nVersion.ToString();
                }

                if (m_strFilePath != null)
                {
                    // XmlWriter.Create overwrites any existing file at the path. The settings give
                    // UTF-8 output indented with four spaces.
                    using (XmlWriter writer = XmlWriter.Create(m_strFilePath, xws))
                    {
                        if (writer != null)
                        {
                            m_doc.Save(writer);
                            writer.Close();
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (System.Exception ex)
            {
                strError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Loads an existing file. Fails if a document is already open (call Close first), if the
        /// path is null, if loading or parsing throws, or if any of the Profile, Header or Params
        /// sections is missing.
        /// </summary>
        public bool Open(string strFilePath, bool bReadOnly = false)
        {
            if (m_bOpened)
            {
                return false;
            }

            if (strFilePath == null)
                return false;

            try
            {
                this.m_doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                this.m_doc.XmlResolver = null;
                this.m_doc.Load(strFilePath);
                XmlNode root = m_doc.DocumentElement;

                // Each section is the first child of that name under the root element.
                this.m_profile = (XmlElement)root.SelectSingleNode("Profile");
                this.m_header = (XmlElement)root.SelectSingleNode("Header");
                this.m_data = (XmlElement)root.SelectSingleNode("Params");

                if (this.m_profile != null)
                {
                    // int.Parse throws on text that is not a number, and a missing profile child
                    // causes an exception on the null result. Both land in the catch below and
                    // return false.
                    m_nRowCount = int.Parse(this.m_profile.SelectSingleNode("Rows").InnerText);
                    m_nColCount = int.Parse(this.m_profile.SelectSingleNode("Cols").InnerText);
                    m_nVersion = int.Parse(m_profile.SelectSingleNode("Version").InnerText);
                    m_strRecordName = m_profile.SelectSingleNode("RecordName").InnerText;
                    m_strTag = m_profile.SelectSingleNode("Tag").InnerText;
                }

                // Only a file with all three sections counts as opened; otherwise the parsed
                // values stay in the fields unused.
                m_bOpened = m_profile != null && m_header != null && m_data != null;

                if (m_bOpened)
                {
                    m_strFilePath = strFilePath;
                    // The path is kept only on success, so Flush writes back to the file that was
                    // loaded.
                    m_bReadOnly = bReadOnly;
                }

                return m_bOpened;
            }
            catch
            {
                // Any failure is reported only as false, with no message, unlike Create and Flush.
                return false;
            }
        }

        /// <summary>
        /// Leaves the instance ready for a new Open or Create. Unsaved edits are dropped without a
        /// Flush.
        /// </summary>
        public void Close()
        {
            if (m_bOpened)
            {
                m_bReadOnly = true;
                m_bOpened = false;
            }

            if (m_doc != null)
            {
                m_doc = null;
            }

            if (m_profile != null)
            {
                m_profile = null;
            }

            m_header = null;
            m_data = null;

            m_nRowCount = 0;
            m_nColCount = 0;
            m_nVersion = 0;
            // An empty path, not null. GetFilePath still returns null once closed, because it
            // checks m_bOpened first.
            m_strFilePath = "";
        }

        public int GetColumnCount()
        {
            return m_nColCount;
        }

        public int GetRowCount()
        {
            return m_nRowCount;
        }

        /// <summary>
        /// Finds the header entry by its element name "Column" plus the index, not by its position,
        /// so the index must match an existing ColumnN. An unmatched index does nothing.
        /// </summary>
        private void SetColumnData(int index, string strField, string strValue)
        {
            if (!m_bOpened)
                return;

            if (m_bReadOnly)
                return;

            LabUtility.Assert(m_header != null);

            XmlNodeList headers = m_header.ChildNodes;
            string strColElement = "Column" + index.ToString();

            foreach (XmlNode node in headers)
            {
                XmlElement nodeElement = (XmlElement)node;
                if (nodeElement.Name == strColElement)
                {
                    // strField is the name of a child of the column entry: Name, Title, Visible or
                    // ReadOnly.
                    nodeElement.SelectSingleNode(strField).InnerText = strValue;
                    break;
                }
            }
        }

        public void SetColumnName(int index, string strName)
        {
            SetColumnData(index, "Name", strName);
        }

        public void SetColumnTitle(int index, string strTitle)
        {
            SetColumnData(index, "Title", strTitle);
        }

        public void SetColumnVisible(int index, bool flag)
        {
            SetColumnData(index, "Visible", flag.ToString());
        }

        public void SetColumnReadOnly(int index, bool flag)
        {
            SetColumnData(index, "ReadOnly", flag.ToString());
        }

        /// <summary>
        /// Unlike the setter, this also works in read-only mode. It returns null when the file is
        /// not opened or no ColumnN matches the index.
        /// </summary>
        private string GetColumnData(int index, string strField)
        {
            if (!m_bOpened)
                return null;

            LabUtility.Assert(m_header != null);

            XmlNodeList headers = m_header.ChildNodes;
            string strColElement = "Column" + index.ToString();

            foreach (XmlNode node in headers)
            {
                XmlElement nodeElement = (XmlElement)node;
                if (nodeElement.Name == strColElement)
                {
                    return nodeElement.SelectSingleNode(strField).InnerText;
                }
            }
            return null;
        }

        public string GetColumnName(int index)
        {
            return GetColumnData(index, "Name");
        }

        public string GetColumnTitle(int index)
        {
            return GetColumnData(index, "Title");
        }

        /// <summary>
        /// strField is an XPath relative to the record, and a null value leaves the field
        /// unchanged. Out-of-range indexes and fields the record lacks do nothing.
        /// </summary>
        public void SetRowText(int index, string strField, string strValue)
        {
            if (!m_bOpened)
                return;

            if (m_bReadOnly)
                return;

            LabUtility.Assert(m_data != null);

            XmlNodeList records = m_data.ChildNodes;

            if (index >= 0 && index < records.Count)
            {
                XmlElement record = (XmlElement)records[index];
                XmlNode node = record.SelectSingleNode(strField);
                if (strValue != null && node != null)
                {
                    node.InnerText = strValue;
                }
            }
        }

        /// <summary>
        /// Joins the text of every field in the record in document order, adding a comma after each
        /// one. For example, fields "5" and "abc" give "5,abc,". A record with no fields gives "",
        /// and an out-of-range index gives null.
        /// </summary>
        public string GetRowText(int index)
        {
            if (!m_bOpened)
                return null;

            LabUtility.Assert(m_data != null);

            XmlNodeList records = this.m_data.ChildNodes;

            if (index >= 0 && index < records.Count)
            {
                try
                {
                    XmlElement r = (XmlElement)records[index];
                    XmlNodeList fields = r.ChildNodes;
                    string strRow = "";
                    for (int j = 0; j < fields.Count; j++)
                    {
                        XmlNode node = fields[j];
                        strRow += node.InnerText;
                        strRow += ",";
                    }
                    return strRow;
                }
                catch (System.Xml.XPath.XPathException ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Selects the field by its position among the record's children, not by name. An index
        /// outside the record or the field list returns null.
        /// </summary>
        public string GetFieldText(int row, int field)
        {
            if (!m_bOpened)
                return null;

            LabUtility.Assert(m_data != null);

            XmlNodeList records = this.m_data.ChildNodes;

            if (row >= 0 && row < records.Count)
            {
                try
                {
                    XmlNodeList fields = ((XmlElement)records[row]).ChildNodes;
                    if (field >= 0 && field < fields.Count)
                    {
                        XmlElement f = (XmlElement)fields[field];
                        return f.InnerText;
                    }
                }
                catch (System.Xml.XPath.XPathException ex)
                {
                    Console.WriteLine(ex.Message);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Positional counterpart of GetFieldText. Returns true only when a field at that position
        /// existed and was written.
        /// </summary>
        public bool SetFieldText(int row, int field, string strValue)
        {
            if (!m_bOpened)
                return false;

            if (m_bReadOnly)
                return false;

            LabUtility.Assert(m_data != null);

            XmlNodeList records = this.m_data.ChildNodes;

            if (row >= 0 && row < records.Count)
            {
                try
                {
                    XmlNodeList fields = ((XmlElement)records[row]).ChildNodes;
                    if (field >= 0 && field < fields.Count)
                    {
                        XmlElement f = (XmlElement)fields[field];
                        f.InnerText = strValue;
                        return true;
                    }
                }
                catch (System.Xml.XPath.XPathException ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }
            return false;
        }

        public string GetFieldText(int row, string strField)
        {
            if (!m_bOpened)
                return null;

            LabUtility.Assert(m_data != null);

            XmlNodeList records = this.m_data.ChildNodes;

            if (row >= 0 && row < records.Count)
            {
                try
                {
                    XmlElement r = (XmlElement)records[row];
                    // strField is an XPath relative to the record, usually a column name such as
                    // "name1". A malformed expression throws XPathException, which is caught
                    // below.
                    XmlNode node = r.SelectSingleNode(strField);
                    if (node == null)
                    {
                        return null;
                    }

                    return node.InnerText;
                }
                catch (System.Xml.XPath.XPathException ex)
                {
                    Console.WriteLine(ex.Message);
                    return null;
                }
            }
            return null;
        }
            
        /// <summary>
        /// Writes the first node matching the XPath. Returns false when the record or the node is
        /// not found, or the expression is malformed.
        /// </summary>
        public bool SetFieldText(int row, string strField, string strValue)
        {
            if (!m_bOpened)
                return false;

            if (m_bReadOnly)
                return false;

            LabUtility.Assert(m_data != null);

            XmlNodeList records = this.m_data.ChildNodes;

            if (row >= 0 && row < records.Count)
            {
                try
                {
                    XmlElement r = (XmlElement)records[row];
                    XmlNode node = r.SelectSingleNode(strField);
                    if (node == null)
                    {
                        return false;
                    }

                    node.InnerText = strValue;
                    return true;
                }
                catch (System.Xml.XPath.XPathException ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 when the file is not opened, the row or field is missing, or the text does not
        /// parse, so a stored 0 cannot be told apart from a failure.
        /// </summary>
        public float GetFieldFloat(int row, string strField)
        {
            if (!m_bOpened)
                return 0;

            LabUtility.Assert(m_data != null);

            XmlNodeList records = this.m_data.ChildNodes;

            if (row >= 0 && row < records.Count)
            {
                try
                {
                    XmlElement r = (XmlElement)records[row];
                    XmlNode node = r.SelectSingleNode(strField);
                    if (node == null)
                    {
                        return 0;
                    }

                    String strText = node.InnerText;
                    float value = 0;
                    // float.TryParse uses the current culture, so "1.5" and "1,5" parse
                    // differently depending on the machine's settings.
                    if (float.TryParse(strText, out value))
                    {
                        return value;
                    }
                }
                catch (System.Xml.XPath.XPathException ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return 0;
        }

        public double GetFieldDouble(int row, string strField)
        {
            if (!m_bOpened)
                return 0;

            LabUtility.Assert(m_data != null);

            XmlNodeList records = this.m_data.ChildNodes;

            if (row >= 0 && row < records.Count)
            {
                try
                {
                    XmlElement r = (XmlElement)records[row];
                    XmlNode node = r.SelectSingleNode(strField);
                    if (node == null)
                    {
                        return 0;
                    }

                    String strText = node.InnerText;
                    double value = 0;
                    // Same rules as GetFieldFloat, with double precision and the current culture.
                    if (double.TryParse(strText, out value))
                    {
                        return value;
                    }
                }
                catch (System.Xml.XPath.XPathException ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 for a missing row or field and for text that is not a whole number. For
        /// example, "3.0" gives 0.
        /// </summary>
        public int GetFieldInt(int index, string strField)
        {
            if (!m_bOpened)
                return 0;

            LabUtility.Assert(m_data != null);

            XmlNodeList records = this.m_data.ChildNodes;

            if (index >= 0 && index < records.Count)
            {
                try
                {
                    XmlElement r = (XmlElement)records[index];
                    XmlNode node = r.SelectSingleNode(strField);
                    if (node == null)
                    {
                        return 0;
                    }

                    string strText = node.InnerText;
                    int value = 0;
                    if (int.TryParse(strText, out value))
                    {
                        return value;
                    }
                }
                catch (System.Xml.XPath.XPathException ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns true only for the text "true" in any letter case, such as the "True" that
        /// AddChild writes. Any other text, a missing field or a missing row gives false.
        /// </summary>
        public bool GetFieldBool(int index, string strField)
        {
            if (!m_bOpened)
                return false;

            LabUtility.Assert(m_data != null);

            XmlNodeList records = this.m_data.ChildNodes;

            if (index >= 0 && index < records.Count)
            {
                try
                {
                    XmlElement r = (XmlElement)records[index];
                    XmlNode node = r.SelectSingleNode(strField);
                    if (node == null)
                    {
                        return false;
                    }

                    String strText = node.InnerText;
                    if (string.Compare(strText, "true", true) == 0)
                    {
                        return true;
                    }
                }
                catch (System.Xml.XPath.XPathException ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return false;
        }

        public string GetRecordName()
        {
            if (!m_bOpened)
                return null;

            return m_strRecordName;
        }

        public string GetFileTag()
        {
            if (!m_bOpened)
                return null;

            return m_strTag;
        }

        /// <summary>
        /// Changes only the stored name, even in read-only mode. Existing records keep their
        /// element name until Reorganize rebuilds them, and the profile is updated only by Flush.
        /// </summary>
        public void SetRecordName(string strName)
        {
            if (!m_bOpened)
                return;

            m_strRecordName = strName;
        }

        /// <summary>
        /// The tag reaches the profile only when Flush runs on a writable file.
        /// </summary>
        public void SetFileTag(string strTag)
        {
            if (!m_bOpened)
                return;

            m_strTag = strTag;
        }

        /// <summary>
        /// Returns null after Close even though Close stores an empty path.
        /// </summary>
        public string GetFilePath()
        {
            if (!m_bOpened)
                return null;

            return m_strFilePath;
        }
    }
}
