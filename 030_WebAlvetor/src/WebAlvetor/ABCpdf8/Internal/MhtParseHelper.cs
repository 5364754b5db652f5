/*
 * Reads MHTML/MIME headers and decodes their values. `ParseHeaders` reads the header block up to
 * the first blank line, recognizes only a fixed list of names, and joins indented continuation
 * lines onto the current value. `ParseContentType` splits a Content-Type value into parameters
 * stored in the same dictionary. `Decode` handles one `=?charset?Q|B?text?=` encoded word, and the
 * name and content-id helpers strip quoting and angle brackets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace WebAlvetor.ABCpdf8.Internal
{
    internal static class MhtParseHelper
    {
        /// <summary>
        /// Only these names are recognized, case-insensitively, and each is stored under this
        /// lowercase form. A line starting with any other name is dropped, together with its
        /// continuation lines.
        /// </summary>
        private static readonly string[] MhtmlHeaders = new string[] {
            "from", // From: user@site
            "subject", // Subject: A sample document
            "date", // Date: Wed, 15 Jun 2005 15:40:49
            "mime-version", // MIME-Version: 1.0
            "content-type", // Content-Type: multipart/related type="text/html"
            "x-mimeole", // X-MimeOLE: Produced by xxx
            "content-transfer-encoding", // Content-Transfer-Encoding: quoted-printable
            "content-location", // Content-Location: http://required.for/relative/references
            "name",
            "content-id"
        };

        private const RegexOptions Options = RegexOptions.IgnoreCase |
                                            RegexOptions.Compiled |
                                            RegexOptions.Singleline |
                                            RegexOptions.CultureInvariant;

        /// <summary>
        /// Matches any of &lt;, &gt; or |.
        /// </summary>
        public static readonly Regex PathExpr = new Regex("[\\<\\>\\|]", Options);
        /// <summary>
        /// Matches /, \, :, *, ?, ", &lt;, &gt;, | or !.
        /// </summary>
        public static readonly Regex FileNameExpr = new Regex("[\\/\\\\\\:\\*\\?\\\"\\<\\>\\|!]", Options);

        /// <summary>
        /// Each header is stored when the next recognized one starts, and the last one after the
        /// loop. Without any recognized header it throws. `SortedList.Add` throws if a name appears
        /// twice. Example: "Content-Type: multipart/related;" followed by a tab-indented
        /// `type="text/html"` stores "content-type" as `multipart/related;type="text/html"`.
        /// </summary>
        public static void ParseHeaders(TextReader reader, SortedList<string, string> headers)
        {
            String sLine;
            String sLeftIn = null;
            String sRightIn = "";
            Boolean bLastFlag = false;

            while ((sLine = reader.ReadLine()) != null && sLine.Length > 0)
            {
                int i;
                for (i = 0; i < MhtmlHeaders.Length; i++)
                {
                    string header = MhtmlHeaders[i];
                    int len = header.Length;

                    // The colon must sit right after the name, so "fromage: x" does not match
                    // "from".
                    if (sLine.Length > len && sLine[len] == ':' &&
                        sLine.StartsWith(header, StringComparison.OrdinalIgnoreCase))
                    {
                        if (sLeftIn != null)
                        {
                            headers.Add(sLeftIn, Decode(sRightIn.TrimEnd()));
                        }
                        sLeftIn = header;
                        sRightIn = sLine.Substring(len + 1).TrimStart();
                        bLastFlag = true;
                        break;
                    }
                }

                // Continuation applies only while a recognized header is open. A non-indented line
                // that is not a recognized header closes it.
                if (i >= MhtmlHeaders.Length && bLastFlag)
                {
                    if (sLine[0] != ' ' && sLine[0] != '\t')
                    {
                        bLastFlag = false;
                    }
                    else if (sRightIn != "")
                    {
                        // Only the first whitespace character is cut before appending. When the
                        // value is still empty, the whole line is trimmed instead.
                        sRightIn += sLine.Substring(1);
                    }
                    else
                    {
                        sRightIn = sLine.TrimStart();
                    }
                }
            }

            if (sLeftIn == null)
            {
                throw PDFException.Create("MIME header is missing.");
            }

            headers.Add(sLeftIn, Decode(sRightIn));
        }

        /// <summary>
        /// Splits on ';'. A part containing '=' is stored as a key with its value stripped of
        /// quotes, and a part without '=' overwrites "content-type". Keys already present are left
        /// untouched. Example: `multipart/related; type="text/html"` gives content-type
        /// "multipart/related" and type "text/html".
        /// </summary>
        public static void ParseContentType(SortedList<string, string> headers, string contentType)
        {
            string[] contentTypes = contentType.Split(';');

            foreach (string m_attr in contentTypes)
            {
                string[] keyVal = m_attr.Split(new char[] { '=' }, 2);
                string key = keyVal[0].Trim();

                if (!headers.ContainsKey(key))
                {
                    if (keyVal.Length > 1)
                    {
                        headers.Add(key, keyVal[1].Trim().Trim(new char[] { '"' }));
                    }
                    else
                    {
                        headers["content-type"] = key;
                    }
                }
            }
        }

        /// <summary>
        /// Removes every escaped quote, double quote and single quote, then URL-decodes the rest.
        /// </summary>
        public static string DecodeName(string name)
        {
            string ret = name.Trim();
            ret = ret.Replace("\\\"", "");
            ret = ret.Replace("\"", "");
            ret = ret.Replace("'", "");
            ret = HttpUtils.UrlDecode(ret);
            return ret;
        }

        public static string EncodeName(string name)
        {
            return HttpUtils.UrlEncode(name);
        }

        /// <summary>
        /// Removes at most one leading '&lt;' and one trailing '&gt;'.
        /// </summary>
        public static string DecodeContentID(string contentID)
        {
            string ret = contentID.Trim();

            if (ret.StartsWith("<", StringComparison.Ordinal))
            {
                ret = ret.Remove(0, 1);
            }

            if (ret.EndsWith(">", StringComparison.Ordinal))
            {
                ret = ret.Remove(ret.Length - 1, 1);
            }

            return ret;
        }

        /// <summary>
        /// Decodes only the first encoded word and returns only that word, dropping any text around
        /// it. For "=?iso-8859-1?Q?abc?=" the parts are the charset, "Q" and "abc", which gives
        /// "abc". With fewer than three parts, or an encoding other than Q or B, the input is
        /// returned unchanged.
        /// </summary>
        public static string Decode(string data)
        {
            int pos = data.IndexOf("=?", StringComparison.Ordinal);
            if (pos != -1)
            {
                // Extract the encoding details:
                // =?charset?Q?toencode?=

                // Take out the charset type
                string[] words = data.Substring(pos + 2).Split('?');

                if (words.Length > 2)
                {
                    string charset = words[0];
                    string encoding = words[1];
                    string toencode = words[2];

                    try
                    {
                        Encoding enc = Encoding.GetEncoding(charset);

                        if (String.Compare(encoding, "Q", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return enc.GetString(QuotedPrintable.Decode(toencode));
                        }
                        else if (String.Compare(encoding, "B", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return enc.GetString(Convert.FromBase64String(toencode));
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
            }
            return data;
        }

    }
}
