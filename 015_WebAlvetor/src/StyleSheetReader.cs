using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

/// <summary>
/// Holds <i>CSS</i> styles and rules.
/// Also reads in additional styles from linked style sheets.
/// </summary>
internal sealed class StyleSheetReader
{
	/// <summary>
	/// Css rules list
	/// </summary>
	protected List<Rule> rules = new List<Rule>();

	/// <summary>
	/// Init
	/// </summary>
	public StyleSheetReader()
	{
	}

	/// <summary>
	/// Loads the external style sheet named by a style sheet processing instruction.
	/// </summary>
	/// <param name="reader">the reader positioned on the node.</param>
	/// <param name="source">the file the document was read from.</param>
	public void ProcessIncludeInstruction(XmlReader reader, string source)
	{
		// Only a processing instruction with the expected target is examined; every other node is
		// ignored, so this can be called on each node as the reader advances.
		if(reader.NodeType == XmlNodeType.ProcessingInstruction && reader.Name == StringTable.adwg(1990285770))
		{
			string value = reader.Value;
			int pos = value.IndexOf(StringTable.adwg(1990210425), System.StringComparison.Ordinal);
			if(pos >= 0)
			{
				// Skips the four characters of the matched key, so the key string is assumed to be
				// four characters long.
				pos += 4; // move to the start of the value
				// Whitespace and '=' are skipped together, so both "key=value" and "key = value"
				// reach the opening quote.
				for(; pos < value.Length && (char.IsWhiteSpace(value, pos) || value[pos] == '='); pos++)
				{
				}
				// An unquoted value is ignored; the closing quote must match the opening one,
				// single or double.
				if(pos < value.Length && (value[pos] == '"' || value[pos] == '\''))
				{
					// we have the start of the block, so find the end
					var end = value.IndexOf(value[pos], pos + 1, value.Length - pos - 1);
					// The search starts after the opening quote, so a missing closing quote gives
					// -1 and nothing is loaded.
					if(end > 0)
					{
						string path = value.Substring(pos + 1, end - pos - 1);
						// The path is tried as given first, then relative to the source document's
						// directory; if neither exists the instruction is silently skipped.
						if(!PointParser.FileExists(path))
						{
							// relative to the directory of the source document
							FileInfo file = new FileInfo(source);
							path = file.DirectoryName + StringTable.adwg(1990524890) + path;
							if(!PointParser.FileExists(path))
							{
								return;
							}
						}

						using(var streamReader = new StreamReader(path))
						{
							var cssData = streamReader.ReadToEnd();
							ParseRules(cssData);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the text of a style element and parses the rules it holds.
	/// </summary>
	/// <param name="reader"></param>
	public void ReadStyleElements(XmlReader reader)
	{
		while(reader.Read())
		{
			// Stops at the closing style element, leaving the reader on that end tag; text outside
			// it is never consumed.
			if(reader.LocalName == StringTable.adwg(1990214874) && reader.NodeType == XmlNodeType.EndElement)
			{
				break;
			}
			if(reader.NodeType == XmlNodeType.CDATA || reader.NodeType == XmlNodeType.Text)
			{
				ParseRules(reader.Value);
			}
		}
	}

	/// <summary>
	/// Takes a raw CSS string and parses it into individual rules.
	/// </summary>
	/// <param name="css">raw css data to parse</param>
	protected void ParseRules(string css)
	{
		// The three regex passes strip text before splitting, so removed content cannot add stray
		// braces.
		css = new Regex(StringTable.adwg(1990285799)).Replace(css, string.Empty);
		css = new Regex(StringTable.adwg(1990285814)).Replace(css, string.Empty);
		css = new Regex(StringTable.adwg(1990285327)).Replace(css, string.Empty);

		// A block is text up to a closing brace; a block without exactly one opening brace, such
		// as a nested one or trailing text, is dropped.
		var blocks = css.Split('}');
		for(int i = 0; i < blocks.Length; i++)
		{
			string[] pair = blocks[i].Trim().Split('{');
			if(pair.Length == 2)
			{
				string css_select = pair[0].Trim();
				var css_styles = pair[1].Trim();

				var item = new Rule(css_select, new SettingsParser(css_styles));
				rules.Add(item);
			}
		}
	}

	/// <summary>
	/// Gets the value of the specified style on the given element style name(s)
	/// </summary>
	/// <param name="tag">Name of the tag</param>
	/// <param name="className">CSS class name. Can contain many names</param>
	/// <param name="propertyName">CSS property name</param>
	/// <returns>CSS property value</returns>
	public string LookupProperty(string tag, string className, string propertyName)
	{
		string[] classNames = null;
		// A null class name means only the bare tag selector can match.
		if(className != null)
		{
			classNames = className.Split(' ');
		}
		// Rules are applied in reverse order
		for(int index = rules.Count - 1; index >= 0; index--)
		{
			var item = rules[index];
			bool is_match = false;

			if(item.eim() == tag
				|| classNames != null && classNames.Any(name => item.eim() == StringTable.adwg(1990523426) + name || item.eim() == StringTable.adwg(1990285339) + name || item.eim() == tag + StringTable.adwg(1990523426) + name))
			{
				is_match = true;
			}
			if(is_match)
			{
				// A matching rule without the property does not stop the search; earlier rules are
				// still tried.
				string value = item.ein().GetValue(propertyName);
				if(value != null)
				{
					return value;
				}
			}
		}

		return null;
	}
}
