/*
 * Small helpers for loading XML files and reading values from nodes. LoadFile and ParseNode report
 * failure by returning null or a supplied default instead of throwing.
 */
using System.Xml;

namespace Galnevia.Common
{
    public static partial class Utils
    {
        public static class Xml
        {
            #region XML 檔案分析

            /// <summary>
            /// 載入檔案
            /// </summary>
            public static XmlDocument LoadFile(string filename)
            {
                // A missing file returns null, the same result as an unreadable or malformed file
                // below.
                if (!System.IO.File.Exists(filename))
                {
                    return null;
                }

                try
                {
                    string text = System.IO.File.ReadAllText(filename);
                    // Comments are dropped while loading, so they never appear as nodes in the
                    // document.
                    XmlReader reader = XmlReader.Create(new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read),
                        new XmlReaderSettings() { IgnoreComments = true });
                    XmlDocument xmlFile = new XmlDocument();
                    xmlFile.Load(reader);

                    return xmlFile;
                }
                catch (System.Exception)
                {
                    return null;
                }
            }

            /// <summary>
            /// 分析 XML 節點的值
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="parent"></param>
            /// <param name="strNodeName"></param>
            /// <param name="defaultValue"></param>
            /// <returns></returns>
            public static T ParseNode<T>(XmlNode parent, string strNodeName, T defaultValue)
            {
                try
                {
                    // SelectSingleNode takes an XPath. A missing node makes the InnerText access
                    // throw, and the catch then returns defaultValue, as it also does for text
                    // that ChangeType cannot convert. E.g. <hp>12</hp> with T as int gives 12, and
                    // "abc" gives the default.
                    return (T)System.Convert.ChangeType(parent.SelectSingleNode(strNodeName).InnerText, typeof(T));
                }
                catch
                {
                    return defaultValue;
                }
            }

            #endregion

            /// <summary>
            /// 輔助查詢工具
            /// </summary>
            /// <param name="node"></param>
            /// <param name="attrName"></param>
            /// <returns></returns>
            public static XmlAttribute FindAttribute(XmlNode node, string attrName)
            {
                // Compares Name, which includes any prefix, and returns the first match or null.
                // Attributes is null for non-element nodes.
                foreach (XmlAttribute attrib in node.Attributes)
                {
                    if (attrib.Name == attrName)
                        return attrib;

                }

                return null;
            }
        }
    }
}
