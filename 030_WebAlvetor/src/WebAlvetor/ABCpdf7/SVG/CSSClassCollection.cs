/*
 * Collects CSS rule blocks from two sources: an xml-stylesheet processing instruction that names
 * an external file, or the Text and CDATA content of a style element. Both paths feed ParseCSS,
 * which strips comments and double-quoted @import rules, then splits the text on braces into
 * selector and declaration pairs. The pairs are appended to one shared list in source order.
 * FindAttribute then looks up a property for an element type and its class list by scanning that
 * list from the end, so later rules override earlier ones.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Text.RegularExpressions;

namespace WebAlvetor.ABCpdf7.SVG {
    /// <summary>
    /// Pairs one trimmed selector string with its parsed declarations.
    /// </summary>
    internal class CSSBlock {
        protected string mSelector;
        protected Attributes.CSSStyleAttribute mStyle;
        public string Selector { get { return mSelector; } }
        public Attributes.CSSStyleAttribute Style { get { return mStyle; } }

        public CSSBlock(string selector, Attributes.CSSStyleAttribute style) {
            mSelector = selector;
            mStyle = style;
        }
    }

    internal class CSSClassCollection {
        /// <summary>
        /// CSSBlock entries in parse order; repeated AddClasses calls append, and FindAttribute
        /// gives priority to entries near the end.
        /// </summary>
        protected ArrayList mCSSBlocks = new ArrayList();

        public CSSClassCollection() {
        }

        // styles from xml stylesheet MUST be grabbed at start
        //<?xml-stylesheet type="text/css" href="style.css" ?>
        public void AddClasses(XmlReader xmlReader, string svgFileName) {
            // Any node other than an xml-stylesheet processing instruction returns without effect.
            if (xmlReader.NodeType == XmlNodeType.ProcessingInstruction && xmlReader.Name == "xml-stylesheet") {
                string val = xmlReader.Value;
                int hrefPos = val.IndexOf("href");

                if (hrefPos >= 0) {
                    // read to the opening quote
                    hrefPos += 4;
                    // Skips the spaces and '=' after "href". For `type="text/css"
                    // href="style.css"`, hrefPos goes from 16+4=20 to the quote at 21.
                    while (hrefPos < val.Length && (Char.IsWhiteSpace(val, hrefPos) || val[hrefPos] == '=')) {
                        hrefPos++;
                    }

                    if (val[hrefPos] == '\"' || val[hrefPos] == '\'') {
                        // ok this is the start of the href, now find the ending quote
                        int endQuote = val.IndexOf(val[hrefPos], hrefPos + 1, val.Length - hrefPos - 1);
                        // The closing quote must match the opening one. In the example, endQuote
                        // is 31, so Substring(22, 9) gives "style.css".
                        if (endQuote > 0) {
                            string stylesheetFileName = val.Substring(hrefPos + 1, endQuote - hrefPos - 1);

                            // if not fully qualified, assume it is a relative url
                            if (!SVGUtils.FileExists(stylesheetFileName)) {
                                // A name that is not found as given is resolved against the
                                // directory of the SVG file, joined with '/'.
                                FileInfo info = new FileInfo(svgFileName);
                                stylesheetFileName = info.DirectoryName + '/' + stylesheetFileName;

                                // if the file is still not there, give up
                                if (!SVGUtils.FileExists(stylesheetFileName))
                                    return;
                            }

                            // let's grab that css!
                            string cssString;
                            using (StreamReader cssReader = new StreamReader(stylesheetFileName)) {
                                cssString = cssReader.ReadToEnd();
                            }

                            ParseCSS(cssString);
                        }
                    }
                }
            }
        }

        public void AddClasses(XmlReader xmlReader) {
            // Reads up to the first end tag named style, parsing each Text or CDATA node on its
            // own.
            while (xmlReader.Read()) {
                if (xmlReader.LocalName == "style" && xmlReader.NodeType == XmlNodeType.EndElement)
                    break;

                if (xmlReader.NodeType == XmlNodeType.CDATA || xmlReader.NodeType == XmlNodeType.Text) {
                    ParseCSS(xmlReader.Value);
                }
            }
        }

        // this is a cheap way of parsing CSS style documents
        protected void ParseCSS(string cssString) {
            // get rid of comments
            Regex regex = new Regex(@"/\*.*?\*/", RegexOptions.Singleline);
            // The non-greedy Singleline pattern removes comments that span lines, without
            // swallowing the text between two separate comments.
            cssString = regex.Replace(cssString, "");

            // get rid of import's
            Regex regex2 = new Regex("@import\\s*\"[^\"]*\"\\s*;");
            // Only the double-quoted string form of @import is removed.
            cssString = regex2.Replace(cssString, "");

            // get rid of @media {.. }'s
            Regex regex3 = new Regex("@media\\s*{.*}");
            regex3.Replace(cssString, "");

            // "rect { fill: red } .a{stroke:blue}" splits into "rect { fill: red ", "
            // .a{stroke:blue" and "". Each piece is then split on '{'.
            string[] cssBlocks = cssString.Split("}".ToCharArray());
            foreach (string cssBlock in cssBlocks) {
                string block = cssBlock.Trim();
                string[] blockParts = block.Split('{');

                // Pieces without exactly one '{', such as the trailing empty piece, are dropped.
                // The selector is kept verbatim and later compared by exact string equality.
                if (blockParts.Length == 2) {
                    string selector = blockParts[0].Trim();
                    string val = blockParts[1].Trim();

                    CSSBlock finalBlock = new CSSBlock(selector, new Attributes.CSSStyleAttribute(val));
                    mCSSBlocks.Add(finalBlock);
                }
            }
        }

        /// <summary>
        /// Classes are split on single spaces. With blocks [rect{fill:red}, .a{fill:blue}],
        /// FindAttribute("rect","a","fill") returns "blue" from the later block. If .a has no fill,
        /// the scan falls back to "red". Returns null when no block matches.
        /// </summary>
        public string FindAttribute(string elementType, string classes, string attributeName) {
            string[] classcols = null;
            if (classes != null)
                classcols = classes.Split(' ');

            // process backwards 
            for (int i = mCSSBlocks.Count - 1; i >= 0; i--) {
                bool matched = false;

                CSSBlock block = mCSSBlocks[i] as CSSBlock;
                if (block.Selector == elementType)
                    matched = true;

                if (classcols != null) {
                    for (int classIndex = 0; classIndex < classcols.Length; classIndex++) {
                        if (block.Selector == '.' + classcols[classIndex] ||
                            block.Selector == "*." + classcols[classIndex] ||
                            block.Selector == elementType + "." + classcols[classIndex]) {
                            matched = true;
                        }
                    }
                }

                if (matched) {
                    // A matching block that lacks the attribute yields null, so the scan continues
                    // to earlier blocks.
                    string val = block.Style.GetAttribute(attributeName);
                    if (val != null) {
                        return val;
                    }
                }
            }

            return null;
        }
    }
}
