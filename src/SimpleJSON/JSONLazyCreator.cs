/*
 * Declares JSONLazyCreator, the node that JSONArray and JSONClass return for an index or key they
 * do not hold. It stands for the missing entry: it compares equal to null, reads as an empty Value
 * (so AsInt and AsFloat give 0) and has no children. Writing to it creates the entry: setting an
 * index or a key or calling Add makes a JSONArray or JSONClass, setting Value makes a JSONData,
 * and the new node is added to the parent under the key the creator was made with.
 */
namespace SimpleJSON
{
    /// <summary>
    /// Placeholder for a missing entry. Reading a missing child of it returns another creator, so
    /// node["a"]["b"] = "x" builds both levels when the last one is written. Once it has created its
    /// node, later writes go to that node, but reads from the creator still give the defaults.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node = null;
        private string m_Key = null;
        private JSONNode m_Created = null;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
            m_Key = null;
        }
        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        /// <summary>
        /// Adds aNode to the parent, which for a JSONLazyCreator parent creates that level in turn.
        /// A JSONArray parent ignores the key and appends.
        /// </summary>
        private JSONNode Set(JSONNode aNode)
        {
            m_Created = aNode;
            if (!ReferenceEquals(m_Node, null))
                m_Node.Add(m_Key, aNode);
            return aNode;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                if (ReferenceEquals(m_Created, null))
                    Set(new JSONArray());
                m_Created[aIndex] = value;
            }
        }
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                if (ReferenceEquals(m_Created, null))
                    Set(new JSONClass());
                m_Created[aKey] = value;
            }
        }

        /// <summary>
        /// An item with a key makes this entry a JSONClass; one with a null or empty key, as from
        /// Add(JSONNode) or a creator made without a key, makes it a JSONArray.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            if (ReferenceEquals(m_Created, null))
            {
                if (string.IsNullOrEmpty(aKey))
                    Set(new JSONArray());
                else
                    Set(new JSONClass());
            }
            m_Created.Add(aKey, aItem);
        }

        public override string Value
        {
            get { return ""; }
            set
            {
                if (ReferenceEquals(m_Created, null))
                    Set(new JSONData(value));
                else
                    m_Created.Value = value;
            }
        }

        /// <summary>
        /// Written as JSON null, which is what the creator compares equal to.
        /// </summary>
        public override string ToString()
        {
            return "null";
        }

        /// <summary>
        /// Every creator equals null and every other creator, so they share one hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
