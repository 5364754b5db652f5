/*
 * Collects brace-delimited rules from stylesheet text and looks up property values in them. Text
 * comes either from a file referenced by a processing instruction or from text and CDATA nodes
 * inside an element. Both paths feed ParseRules, which appends to the shared rules list in reading
 * order. FindValue searches that list from the end.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.IO;

internal sealed class StyleSheetReader {
    // Fields
    protected  List<NamedEntry2> rules = new List<NamedEntry2>();

    // Methods
    public StyleSheetReader() {
    }

    public void ReadRules(XmlReader a, string b) {
        if (((a.NodeType == XmlNodeType.ProcessingInstruction) && (a.Name == ManifestStrings.ResolveString(-42219292)))) {
            string d = a.Value;
            // The value must contain the marker. The scan starts 4 characters past the marker's
            // start, then skips whitespace and '=' before expecting an opening quote.
            int e = d.IndexOf(ManifestStrings.ResolveString(-42294697), StringComparison.Ordinal);
            if ((e >= 0) ) {
                e += 4;
                while ((e < d.Length) && (char.IsWhiteSpace(d, e) || (d[e] == '='))) {
                    e += 1;
                }
                if (((d[e] == '"') || (d[e] == '\''))) {
                    // Looks for the same quote character in the rest of the value. With no closing
                    // quote, nothing is read.
                    int g = d.IndexOf(d[e], (e + 1), ((d.Length - e) - 1));
                    if ((g > 0) ) {
                        string f = d.Substring((e + 1), ((g - e) - 1));
                        if ( !ValueParser.IsExistingFile(f)) {
                            FileInfo h = new FileInfo(b);
                            // A path not found as given is retried relative to the directory of
                            // the file named by b. If that also fails, the method returns without
                            // adding rules.
                            f = ((h.DirectoryName + ManifestStrings.ResolveString(-42045708)) + f);
                            if ( !ValueParser.IsExistingFile(f)) {
                                return;
                            }
                        }
                        string i;
                        using (StreamReader reader = new StreamReader(f)) {
                            i = reader.ReadToEnd();
                        }
                        ParseRules(i);
                    }
                }
            }
        }
    }

    public void ReadRules(XmlReader a) {
        // Consumes nodes up to the end tag with the expected local name. Each text or CDATA node
        // is parsed on its own.
        while (a.Read()) {
            if (a.LocalName == ManifestStrings.ResolveString(-42281484) && a.NodeType == XmlNodeType.EndElement) {
                break;
            }
            if ((a.NodeType == XmlNodeType.CDATA) || (a.NodeType == XmlNodeType.Text)) {
                ParseRules(a.Value);
            }
        }
    }

    protected void ParseRules(string a) {
        Regex n = new Regex(ManifestStrings.ResolveString(-42219319));
        a = n.Replace(a, string.Empty);
        Regex m = new Regex(ManifestStrings.ResolveString(-42219304));
        a = m.Replace(a, string.Empty);
        Regex l = new Regex(ManifestStrings.ResolveString(-42219231));
        a = l.Replace(a, string.Empty);
        // Splits on '}' and then '{', keeping only chunks with exactly one '{'. For example,
        // "p{a:b}q{c:d}" yields two rules, while the empty tail is dropped.
        string[] j = a.Split('}');
        for (int f = 0; (f < j.Length); f += 1) {
            string[] k = j[f].Trim().Split('{');
            if ((k.Length == 2) ) {
                string g = k[0].Trim();
                string h = k[1].Trim();
                NamedEntry2 p = new NamedEntry2(g, new KeyValueParser(h));
                rules.Add(p);
            }
        }
    }

    public string FindValue(string a, string b, string e) {
        bool f = false;
        string[] g = null;
        if ((b != null) ) {
            g = b.Split(' ');
            f = true;
        }
        // Walks the rules newest first and returns the first non-null value, so a later matching
        // rule overrides an earlier one. A matching rule that lacks property e lets the search
        // continue.
        for (int l = (rules.Count - 1); (l >= 0); l -= 1) {
            bool i = false;
            NamedEntry2 n = rules[l];
            if ((n.GetName() == a) ) {
                i = true;
            }
            if (f) {
                for (int m = 0; (m < g.Length); m += 1) {
                    if ((((n.GetName() == (ManifestStrings.ResolveString(-42046708) + g[m])) || (n.GetName() == (ManifestStrings.ResolveString(-42219211) + g[m]))) || (n.GetName() == (a + (ManifestStrings.ResolveString(-42046708) + g[m]))))) {
                        i = true;
                    }
                }
            }
            if (i) {
                string j = n.GetTarget().GetValue(e);
                if ((j != null) ) {
                    return j;
                }
            }
        }
        return null;
    }
}
