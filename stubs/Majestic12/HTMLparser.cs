// Stand-in for the Majestic12 HTML parser; hands the parsing on to HtmlAgilityPack.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;

namespace Majestic12
{
    public enum HTMLchunkType { TEXT, OPEN, CLOSE }

    /// <summary>One piece of the document: an opening tag with its attributes, a closing tag or text.</summary>
    public class HTMLchunk
    {
        public HTMLchunkType oType;
        /// <summary>The tag's name in lower case ("" for text).</summary>
        public string sTag = "";
        /// <summary>The text of a text chunk.</summary>
        public string oHTML = "";
        public int iParams;
        public string[] sParams = new string[0];
        public string[] sValues = new string[0];
    }

    /// <summary>Reads a document chunk by chunk, in document order: ParseNext gives null at the end.</summary>
    public class HTMLparser
    {
        public bool bKeepRawHTML;
        public bool bDecodeEntities;
        public bool bDecodeMiniEntities;
        public bool bCompressWhiteSpaceBeforeTag;

        private byte[] _html;
        private Encoding _encoding = Encoding.UTF8;
        private Queue<HTMLchunk> _chunks;

        public void Init(byte[] html)
        {
            _html = html;
            _chunks = null;
        }

        public void SetEncoding(Encoding encoding)
        {
            _encoding = encoding;
        }

        /// <summary>Hashing only speeds up the original's lookups; nothing to do here.</summary>
        public void SetChunkHashMode(bool hash)
        {
        }

        public HTMLchunk ParseNext()
        {
            if (_chunks == null)
            {
                _chunks = new Queue<HTMLchunk>();
                var doc = new HtmlDocument();
                doc.LoadHtml(_encoding.GetString(_html));
                foreach (var node in doc.DocumentNode.ChildNodes) Add(node);
            }
            return _chunks.Count > 0 ? _chunks.Dequeue() : null;
        }

        /// <summary>An element gives its opening chunk, its content and, unless it is empty by kind (br, img), its closing chunk.</summary>
        private void Add(HtmlNode node)
        {
            if (node.NodeType == HtmlNodeType.Text)
            {
                var text = ((HtmlTextNode)node).Text;
                _chunks.Enqueue(new HTMLchunk { oHTML = bDecodeEntities ? HtmlEntity.DeEntitize(text) : text });
            }
            if (node.NodeType != HtmlNodeType.Element) return;
            var attributes = node.Attributes.ToArray();
            _chunks.Enqueue(new HTMLchunk
            {
                oType = HTMLchunkType.OPEN, sTag = node.Name, iParams = attributes.Length,
                sParams = attributes.Select(a => a.Name).ToArray(),
                sValues = attributes.Select(a => bDecodeEntities ? HtmlEntity.DeEntitize(a.Value) : a.Value).ToArray(),
            });
            foreach (var child in node.ChildNodes) Add(child);
            if (!HtmlNode.IsEmptyElement(node.Name)) _chunks.Enqueue(new HTMLchunk { oType = HTMLchunkType.CLOSE, sTag = node.Name });
        }
    }
}
