/*
 * Declares JSONData, the leaf node that holds one value as text. Strings, numbers and booleans
 * are all kept as their text, numbers and booleans written with the invariant culture, so the
 * AsInt and AsFloat readers on JSONNode decide how the text is read. Every text form quotes the
 * value, and Serialize writes the Value tag byte followed by the text as a length-prefixed string.
 */
using System.Globalization;
using System.IO;
namespace SimpleJSON
{
    /// <summary>
    /// Leaf value. Because only the text is kept, a number or boolean prints quoted, the same as a
    /// string, and reads back as a string.
    /// </summary>
    public class JSONData : JSONNode
    {
        private string m_Data;

        public JSONData(string aData)
        {
            Value = aData;
        }
        public JSONData(float aData)
        {
            m_Data = aData.ToString(CultureInfo.InvariantCulture);
        }
        public JSONData(double aData)
        {
            m_Data = aData.ToString(CultureInfo.InvariantCulture);
        }
        public JSONData(bool aData)
        {
            // bool.ToString gives "True", so the JSON spelling is written out.
            m_Data = aData ? "true" : "false";
        }
        public JSONData(int aData)
        {
            m_Data = aData.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Setting null stores "".
        /// </summary>
        public override string Value
        {
            get { return m_Data; }
            set { m_Data = value ?? ""; }
        }

        public override string ToString()
        {
            return "\"" + Escape(m_Data) + "\"";
        }
        public override string ToString(string aPrefix)
        {
            return ToString();
        }
        public override string ToJSON(int prefix)
        {
            return ToString();
        }
        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(m_Data);
        }
    }
}
