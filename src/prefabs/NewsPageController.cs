/*
 * Full-screen news page that fetches the latest news on enable, marks it read if it is unread, and
 * renders its HTML message as UI Text and NewsImage children. CreateNews walks the parser's chunks
 * and adds up the rich-text markup that Parse returns, until an img tag flushes that text and
 * inserts an image. The parsing fields track open span colour and size, list numbering and the
 * enclosing link, which images pick up. A message is rendered again only when its date differs
 * from the last one parsed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using Majestic12;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	
	public class NewsPageController : FullscreenWindow
	{
		public GameObject pageContent;
		public GameObject loadingHint;
		public Text newsHeader;
		public Text newsDate;
		public GameObject newsContent;
		
		public Text textPrefab;
		public NewsImage imagePrefab;

		/// <summary>
		/// Maps CSS keyword sizes from span font-size styles to Unity rich-text size values; an
		/// unlisted keyword throws KeyNotFoundException, which UpdateData's catch logs.
		/// </summary>
		private static readonly Dictionary<string, int> FONT_SIZES = new Dictionary<string, int>
		{
			// original html
			{"xx-small",	15},
			{"x-small",		20},
			{"small",		25},
			{"medium",		30},
			{"large",		35},
			{"x-large",		40},
			{"xx-large",	45},
		};

		// parsing context
		private int _parsingColored = -1;
		/// <summary>
		/// _parsingColored and _parsingSized store the span depth that opened a colour or size tag,
		/// or -1 when none is open, so that only the matching closing span emits the closing tag.
		/// </summary>
		private int _parsingSized = -1;
		/// <summary>
		/// Set to -1 outside lists and to 0 when ol or ul opens; it goes up by one for each li and
		/// numbers the entries.
		/// </summary>
		private int _parsingListEntry = -1;
		/// <summary>
		/// The href of the enclosing anchor, passed to images created inside it; empty outside
		/// links.
		/// </summary>
		private string _linkUrl = string.Empty;

		private bool _isFeedback;
		private int _spanCount;
		// remember *after* current list item was parsed
		private bool _parsedListIsNumbered;

		/// <summary>
		/// The date of the last rendered message; SetNews skips rendering when the new message has
		/// the same date.
		/// </summary>
		private DateTime? _lastParse;

		public void ShowAsFeedback()
		{
			_isFeedback = true;
		}

		public override bool IsFeedback()
		{
			return _isFeedback;
		}

		private void OnEnable()
		{
			pageContent.SetActive(false);
			loadingHint.SetActive(true);
			// The loading hint stays until the reply arrives; the reply shows the content panel
			// even when SetNews returns early.
			new GetNews().Run(result =>
			{
				loadingHint.SetActive(false);
				pageContent.SetActive(true);
				SetNews(result);
			});
			if (Models.user.NewsUnread())
			{
				new MarkNewsRead().Run();
			}
		}

		private void SetNews(GetNews.Result news)
		{
			if (news == null || news.IsEmpty())
			{
				return;
			}
			// The same date means this message is already built, so the existing children are
			// kept.
			if (_lastParse.HasValue && _lastParse.Value == news.dt.Value)
			{
				return;
			}
			UpdateData(news);
		}
		
		public void OnSocialLinkClick(string externalSiteName)
		{
			App.OpenExternalSite(externalSiteName);
		}
		
		private void UpdateData(GetNews.Result news)
		{
			Clear();
			newsHeader.text = news.title;
			// The date is converted to local time and formatted with the culture's short date
			// pattern "d".
			newsDate.text = news.dt.Value.ToLocalTime().ToString("d");
			// Parse errors are logged, and the children created before the error stay; _lastParse
			// is still set, so the same message is not parsed again.
			try
			{
				CreateNews(news.message);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			_lastParse = news.dt;
		}

		private void CreateNews(string html)
		{
			var parser = new HTMLparser();
			var utf8Bytes = Encoding.UTF8.GetBytes(html);
			parser.Init(utf8Bytes);
			parser.SetEncoding(Encoding.UTF8);
			parser.SetChunkHashMode(false);
			parser.bKeepRawHTML = true; // don't touch html
			parser.bDecodeEntities = true; // do convert &amp; etc
			parser.bDecodeMiniEntities = true; // allow < &lg; to be decoded as <
			parser.bCompressWhiteSpaceBeforeTag = true; // multiple whitespace inside text not allowed
			
			// Each message starts from a clean parsing context, whatever the last one left open.
			_parsingColored = _parsingSized = _parsingListEntry = -1;
			_spanCount = 0;
			_linkUrl = string.Empty;
			HTMLchunk chunk;
			var accumulatedText = string.Empty;
			// Text from consecutive non-image chunks joins into one Text element; each img closes
			// the current one, so images sit between text blocks in document order.
			while ((chunk = parser.ParseNext()) != null)
			{
				if (chunk.sTag == "img")
				{
					if (accumulatedText != string.Empty)
					{
						CreateText(accumulatedText);
						accumulatedText = string.Empty;
					}
					CreateImageFromChunk(chunk);
				}
				else
				{
					accumulatedText += Parse(parser, chunk);
				}
			}
			if (accumulatedText != string.Empty)
			{
				CreateText(accumulatedText);
			}
		}

		private void Clear()
		{
			foreach (Transform child in newsContent.transform)
			{
				Destroy(child.gameObject);
			}
		}

		private void CreateText(string text)
		{
			// remove unnecessary leading empty lines
			text = Regex.Replace(text, "^([\n]*)", "\n");
			// don't allow more than two consecutive newlines
			text = Regex.Replace(text, "([\n]{3,})", "\n\n");
			// After the two replacements the text starts with exactly one newline; for example,
			// "\nHi\n\n\n\nx" becomes "\nHi\n\nx" and "Hi" becomes "\nHi".
			var textInstance = newsContent.AddInstance(textPrefab);
			textInstance.text = text;
		}

		private void CreateImage(string imageUrl, float width = -1f, float height = -1f)
		{
			var image = newsContent.AddInstance(imagePrefab);
			// Images take the current link URL, so an img inside an a tag is linked.
			image.SetImage(imageUrl, width, height, _linkUrl);
		}

		private void CreateImageFromChunk(HTMLchunk chunk)
		{
			var attributes = GetAttributes(chunk);
			// StringDictionary returns null for missing keys, so a missing or empty src throws.
			// Width and height default to -1, and int.Parse throws on values such as "50%".
			if (string.IsNullOrEmpty(attributes["src"]))
			{
				throw new ArgumentException("img src must not be empty");
			}
			var imageUrl = attributes["src"];
			var width = attributes.ContainsKey("width") ? int.Parse(attributes["width"]) : -1;
			var height = attributes.ContainsKey("height") ? int.Parse(attributes["height"]) : -1;
			CreateImage(imageUrl, width, height);
		}

		/// <summary>
		/// Turns one non-image chunk into rich text. strong and em become &lt;b&gt; and &lt;i&gt;;
		/// br and the closing p or li add newlines; spans open &lt;color&gt; or &lt;size&gt;; a and
		/// list tags only update the parsing context. Other tags produce nothing.
		/// </summary>
		private string Parse(HTMLparser parser, HTMLchunk chunk)
		{
			var text = "";
			var tag = chunk.sTag;
			switch (chunk.oType)
			{
				case HTMLchunkType.OPEN:
					if (tag == "br")
					{
						text += "\n";
					}
					else if (tag == "a")
					{
						var attributes = GetAttributes(chunk);
						if (attributes.ContainsKey("href"))
						{
							_linkUrl = attributes["href"];
						}
					}
					else if (tag == "strong")
					{
						text += "<b>";
					}
					else if (tag == "em")
					{
						text += "<i>";
					}
					else if (tag == "ol" || tag == "ul")
					{
						_parsingListEntry = 0;
						_parsedListIsNumbered = tag == "ol";
					}
					else if (tag == "li")
					{
						_parsingListEntry++;
					}
					else if (tag == "span")
					{
						// _spanCount is the current span nesting depth; storing it lets only the
						// closing span at the same depth emit </color> or </size>. For example,
						// with a coloured outer span and a plain inner one, the inner close sees
						// depth 2, not 1, and emits nothing.
						_spanCount++;
						var attributes = GetAttributes(chunk);
						if (attributes.ContainsKey("style"))
						{
							if (attributes["style"].Contains("color"))
							{
								// The style must contain "color: X;" with exactly that spacing and
								// semicolon; otherwise the failed match makes Result throw.
								var color = Regex.Match(attributes["style"], "color: ([^;]*);").Result("$1");
								text += "<color=" + color + ">";
								_parsingColored = _spanCount;
							}
							if (attributes["style"].Contains("font-size"))
							{
								var fontSize = Regex.Match(attributes["style"], "font-size: ([^;]*);").Result("$1");
								text += "<size=" + FONT_SIZES[fontSize] + ">";
								_parsingSized = _spanCount;
							}
						}
					}
					break;
				case HTMLchunkType.CLOSE:
					if (tag == "p")
					{
						text += "\n";
					}
					else if (tag == "a")
					{
						_linkUrl = string.Empty;
					}
					else if (tag == "strong")
					{
						text += "</b>";
					}
					else if (tag == "em")
					{
						text += "</i>";
					}
					else if (tag == "ul" || tag == "ol")
					{
						_parsingListEntry = -1;
					}
					else if (tag == "li")
					{
						text += "\n";
					}
					else if (tag == "span")
					{
						if (_parsingColored == _spanCount)
						{
							text += "</color>";
							_parsingColored = -1;
						}
						if (_parsingSized == _spanCount)
						{
							text += "</size>";
							_parsingSized = -1;
						}
						_spanCount--;
					}
					break;
				case HTMLchunkType.TEXT:
					// suppress empty chunks caused by whitespace before tag
					if (!parser.bCompressWhiteSpaceBeforeTag || chunk.oHTML.Trim().Length != 0)
					{
						// Each non-empty text chunk inside an li gets a prefix: "  2. " for the
						// second entry of an ol, "  - " in a ul.
						if (_parsingListEntry > 0)
						{
							text += "  " + (_parsedListIsNumbered ? _parsingListEntry + ". " : "- ");
						}
						text += chunk.oHTML;
					}
					break;
			}
			return text;
		}

		private static StringDictionary GetAttributes(HTMLchunk chunk)
		{
			var attributes = new StringDictionary();
			// Chunks without parameters yield an empty dictionary.
			if (chunk.iParams == 0)
			{
				return attributes;
			}
			for (var i = 0; i < chunk.iParams; i++)
			{
				// StringDictionary.Add throws on a duplicate attribute name; UpdateData logs that
				// exception.
				attributes.Add(chunk.sParams[i], chunk.sValues[i]);
			}
			return attributes;
		}
	}
}
