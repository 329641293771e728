/*
 * Declares JSONNode, the abstract base of every node in a SimpleJSON tree. JSONArray and JSONClass
 * override its indexers, Count, Add, Remove, Children, the ToString forms, ToJSON and Serialize;
 * the defaults here describe a node with no children and an empty Value. The base also holds what
 * every node shares: the AsInt, AsFloat, AsArray and AsObject readers, the conversions to and from
 * string, the == and != operators under which a JSONLazyCreator counts as null, Escape for quoted
 * text, and Parse, which turns JSON text into a tree of JSONClass, JSONArray and JSONData nodes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
namespace SimpleJSON
{
    /// <summary>
    /// Base of all nodes. Reading through a node never throws for a missing entry: the containers
    /// hand back a JSONLazyCreator, which compares equal to null and reads as "" or 0.
    /// </summary>
    public abstract class JSONNode
    {
        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
            set { }
        }
        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }
        public virtual string Value
        {
            get { return ""; }
            set { }
        }
        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }
        /// <summary>
        /// Adds with an empty key: a JSONArray appends, and a JSONClass stores the item under a new
        /// GUID key.
        /// </summary>
        public void Add(JSONNode aItem)
        {
            Add("", aItem);
        }

        public virtual JSONNode Remove(string aKey)
        {
            return null;
        }
        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }
        public virtual JSONNode Remove(JSONNode aNode)
        {
            return null;
        }

        public virtual IEnumerable<JSONNode> Children
        {
            get { yield break; }
        }

        public override string ToString()
        {
            return "";
        }
        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }
        public virtual string ToJSON(int prefix)
        {
            return ToString();
        }
        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        /// <summary>
        /// Value read as an int with the invariant culture. Text such as "3.0" or "1e2" that is a
        /// number but not an integer is read as a double and truncated toward zero; anything else,
        /// including an empty Value, gives 0.
        /// </summary>
        public int AsInt
        {
            get
            {
                int v;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                    return v;
                double d;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                    && d > int.MinValue - 1.0 && d < int.MaxValue + 1.0)
                    return (int)d;
                return 0;
            }
        }
        /// <summary>
        /// Value read as a float with the invariant culture, so "1.5" is 1.5 whatever the player's
        /// locale; text that is not a number gives 0.
        /// </summary>
        public float AsFloat
        {
            get
            {
                float v;
                if (float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    return v;
                return 0.0f;
            }
        }
        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }
        public JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        public static implicit operator JSONNode(string s)
        {
            if (s == null)
                return null;
            return new JSONData(s);
        }
        /// <summary>
        /// A null node, or a JSONLazyCreator standing for a missing entry, converts to null rather
        /// than to "".
        /// </summary>
        public static implicit operator string(JSONNode d)
        {
            if (d == null)
                return null;
            return d.Value;
        }

        /// <summary>
        /// Nodes are equal only when they are the same object, except that null and every
        /// JSONLazyCreator count as the same "missing" value, so node["absent"] == null is true.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            bool aIsNull = ReferenceEquals(a, null) || a is JSONLazyCreator;
            bool bIsNull = ReferenceEquals(b, null) || b is JSONLazyCreator;
            return aIsNull && bIsNull;
        }
        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            return this == obj;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Escapes text for use between double quotes: quote, backslash and the control characters
        /// get backslash escapes (\u00XX for those without a short form). Other characters, non-ASCII
        /// included, are kept as they are. Null gives "".
        /// </summary>
        public static string Escape(string aText)
        {
            if (aText == null)
                return "";
            StringBuilder result = new StringBuilder(aText.Length + 8);
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '"': result.Append("\\\""); break;
                    case '\\': result.Append("\\\\"); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            result.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        else
                            result.Append(c);
                        break;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Parses JSON text. Objects become JSONClass, arrays JSONArray, and every string, number,
        /// true, false or null becomes a JSONData holding its text (a string unescaped, anything
        /// else exactly as written). Null, empty or whitespace-only text gives null.
        /// The game writes its ship and pattern files by hand and FileInput joins their lines, so
        /// some leeway is allowed: a comma before a closing bracket is ignored, a key with nothing
        /// after its colon ("weight" : ,) is left out so it reads as missing, and an unquoted word
        /// is taken as a value (or key) up to the next space or punctuation. Broken structure, such
        /// as an unterminated string, a bracket that does not match or text after the root value,
        /// gives null, so a caller can skip a file it cannot read.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            try
            {
                return ParseText(aJSON);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>Parses as Parse does, but throws a FormatException naming the position of broken structure.</summary>
        private static JSONNode ParseText(string aJSON)
        {
            if (aJSON == null)
                return null;
            Stack<JSONNode> stack = new Stack<JSONNode>();
            JSONNode root = null;
            string key = null;
            // The last string or unquoted word read, waiting for a ':', ',' or closing bracket to
            // say whether it is a key or a value.
            string token = null;
            int i = 0;
            // A byte order mark at the start is not part of the text.
            if (aJSON.Length > 0 && aJSON[0] == '\uFEFF')
                i = 1;
            while (i < aJSON.Length)
            {
                char c = aJSON[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if (root != null && stack.Count == 0)
                    throw ParseError("unexpected text after the root value", i);
                switch (c)
                {
                    case '{':
                    case '[':
                        if (token != null)
                            throw ParseError("missing ',' before '" + c + "'", i);
                        JSONNode container;
                        if (c == '{')
                            container = new JSONClass();
                        else
                            container = new JSONArray();
                        if (stack.Count == 0)
                            root = container;
                        else
                            AddParsed(stack.Peek(), key, container, i);
                        key = null;
                        stack.Push(container);
                        i++;
                        break;

                    case '}':
                    case ']':
                        if (stack.Count == 0)
                            throw ParseError("unexpected '" + c + "'", i);
                        if ((c == '}') != (stack.Peek() is JSONClass))
                            throw ParseError("'" + c + "' does not match the open bracket", i);
                        FlushToken(stack.Peek(), ref key, ref token, i);
                        stack.Pop();
                        i++;
                        break;

                    case ',':
                        if (stack.Count == 0)
                            throw ParseError("unexpected ','", i);
                        FlushToken(stack.Peek(), ref key, ref token, i);
                        i++;
                        break;

                    case ':':
                        if (stack.Count == 0 || !(stack.Peek() is JSONClass) || token == null || key != null)
                            throw ParseError("unexpected ':'", i);
                        key = token;
                        token = null;
                        i++;
                        break;

                    case '"':
                        if (token != null)
                            throw ParseError("missing ',' before a string", i);
                        token = ReadString(aJSON, ref i);
                        break;

                    default:
                        if (token != null)
                            throw ParseError("missing ',' before '" + c + "'", i);
                        int start = i;
                        while (i < aJSON.Length && !IsWordEnd(aJSON[i]))
                            i++;
                        token = aJSON.Substring(start, i - start);
                        break;
                }
            }
            if (stack.Count > 0)
                throw ParseError("missing closing bracket", aJSON.Length);
            if (root == null && token != null)
                return new JSONData(token);
            return root;
        }

        private static FormatException ParseError(string aMessage, int aPosition)
        {
            return new FormatException("JSON parse error at position " + aPosition + ": " + aMessage);
        }

        private static bool IsWordEnd(char c)
        {
            return char.IsWhiteSpace(c) || c == ',' || c == ':' || c == '{' || c == '}'
                || c == '[' || c == ']' || c == '"';
        }

        /// <summary>
        /// Stores the pending token as a value of aContainer. In an object a value needs a key, but a
        /// key with no value is dropped; a comma with nothing before it adds nothing.
        /// </summary>
        private static void FlushToken(JSONNode aContainer, ref string aKey, ref string aToken, int aPosition)
        {
            if (aToken != null)
                AddParsed(aContainer, aKey, new JSONData(aToken), aPosition);
            aKey = null;
            aToken = null;
        }

        private static void AddParsed(JSONNode aContainer, string aKey, JSONNode aItem, int aPosition)
        {
            if (aContainer is JSONClass)
            {
                if (aKey == null)
                    throw ParseError("value in an object without a key", aPosition);
                // The indexer keeps the key as written; Add would swap an empty key for a GUID.
                aContainer[aKey] = aItem;
            }
            else
                aContainer.Add(aItem);
        }

        /// <summary>
        /// Reads the string that starts with the quote at aJSON[aIndex] and leaves aIndex just past
        /// the closing quote.
        /// </summary>
        private static string ReadString(string aJSON, ref int aIndex)
        {
            int start = aIndex;
            StringBuilder result = new StringBuilder();
            aIndex++;
            while (aIndex < aJSON.Length)
            {
                char c = aJSON[aIndex];
                if (c == '"')
                {
                    aIndex++;
                    return result.ToString();
                }
                if (c != '\\')
                {
                    result.Append(c);
                    aIndex++;
                    continue;
                }
                if (aIndex + 1 >= aJSON.Length)
                    break;
                char e = aJSON[aIndex + 1];
                switch (e)
                {
                    case '"': result.Append('"'); break;
                    case '\\': result.Append('\\'); break;
                    case '/': result.Append('/'); break;
                    case 'b': result.Append('\b'); break;
                    case 'f': result.Append('\f'); break;
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    case 't': result.Append('\t'); break;
                    case 'u':
                        int code;
                        if (aIndex + 6 > aJSON.Length
                            || !int.TryParse(aJSON.Substring(aIndex + 2, 4), NumberStyles.AllowHexSpecifier,
                                CultureInfo.InvariantCulture, out code))
                            throw ParseError("bad \\u escape", aIndex);
                        result.Append((char)code);
                        aIndex += 4;
                        break;
                    default:
                        throw ParseError("unknown escape '\\" + e + "'", aIndex);
                }
                aIndex += 2;
            }
            throw ParseError("unterminated string", start);
        }
    }
}
