/*
 * Serializable caption table: each row holds one text, keyed by place_id and caption_id, in twelve
 * languages as separate string fields.
 */
using System.Collections.Generic;

[System.Serializable]
public class TableContext_Caption
{
    public List<Caption_Node> caption_list = new List<Caption_Node>();

    /// <summary>
    /// Languages are fixed fields, so supporting another one means adding a field here.
    /// </summary>
    public class Caption_Node
    {
        public int place_id;
        public string caption_id;
        public string english;
        public string korean;
        public string portuguese;
        public string spanish;
        public string german;
        public string french;
        public string russian;
        public string ch_simplified;
        public string ch_traditional;
        public string indonesian;
        public string vietnamese;
        public string thai;
    }
}
