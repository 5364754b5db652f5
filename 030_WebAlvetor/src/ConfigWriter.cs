/*
 * Builds records in a TreeWriter. Each Write method opens a node with oct, attaches key/value
 * pairs to it through ocq, and returns the node's id so the caller can store it elsewhere.
 * WriteNestedEntry does this itself: it stores one node's id as a value on a second node.
 * LazyNodePair holds back two rule nodes until one of their ids is first requested, so they come
 * into being inside WriteRenderOptions. WriteDocumentEntry and ClampBounds both take four numbers
 * from GeometryParser.aeqd and sort them into min/max corner values.
 */
using System;
using System.Collections.Generic;

internal static class ConfigWriter
{
    /// <summary>
    /// The single allow flag drives both downloads and printing, written as "1" or "0". Asking
    /// nodes for its ids here is what creates the pair's two rule nodes on first use, so they are
    /// created after this "policy" node.
    /// </summary>
    public static int WriteRenderOptions(TreeWriter writer, string policyId, int paperSizeId, string directory, bool allow, ConfigWriter.LazyNodePair nodes)
    {
        int node = writer.oct("policy");
        writer.ocq(node, "policy_id", policyId);
        // A fresh pair creates both rule nodes on this call. Later calls on the same pair instance
        // return the same ids without creating anything.
        writer.ocq(node, "internet", nodes.GetPrimaryId());
        writer.ocq(node, "intranet", nodes.GetSecondaryId());
        writer.ocq(node, "pdf_paper_size_id", paperSizeId);
        writer.ocq(node, "allow_downloads", allow ? "1" : "0");
        writer.ocq(node, "allow_print", allow ? "1" : "0");
        writer.ocq(node, "download_directory", directory);
        return node;
    }

    public static int WriteNumberedEntry(TreeWriter writer, int number, string policyId, double maxHeight, string fileName, string pattern)
    {
        int node = writer.oct("pattern");
        // Invariant formatting keeps '.' as the decimal separator whatever the current culture,
        // e.g. 11.5 becomes max-height-inches='11.5'.
        writer.ocq(node, "xml", string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "<rule max-height-inches='{0}' />", maxHeight));
        writer.ocq(node, "download_directory", fileName);
        writer.ocq(node, "url_pattern_change_on_no_redirect", pattern);
        writer.ocq(node, "policy_id", policyId);
        writer.ocq(node, "pdf_paper_size_id", number);
        return node;
    }

    public static int WriteDocumentEntry(TreeWriter writer, string policyId, string author, string software, string modified, DateTime created)
    {
        int node = writer.oct("metadata");
        writer.ocq(node, "policy_id", policyId);
        // The metadata XML is written only when aeqd yields at least four numbers. A null or
        // shorter result skips just that key, and the remaining fields are still written.
        double[] bounds = GeometryParser.aeqd(policyId);
        if (bounds != null && bounds.Length >= 4)
        {
            // The four numbers are read as two corners, (bounds[0], bounds[1]) and (bounds[2],
            // bounds[3]). Min/max makes the output independent of which corner comes first, e.g.
            // [5,1,2,4] gives minX 2, maxX 5, maxY 4, minY 1.
            double minX = Math.Min(bounds[0], bounds[2]);
            double maxX = Math.Max(bounds[0], bounds[2]);
            double maxY = Math.Max(bounds[1], bounds[3]);
            double minY = Math.Min(bounds[1], bounds[3]);
            // The first COORDINATE_PAIR gets minX as LATITUDE and maxY as LONGITUDE, and the
            // second gets maxX and minY. All numbers use invariant formatting.
            string value = string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "<?xml version='1.0' encoding='UTF-8'?><SAG><POSITION_SEGMENT><COORDINATE_PAIR><LATITUDE>{0}</LATITUDE><LONGITUDE>{1}</LONGITUDE></COORDINATE_PAIR><COORDINATE_PAIR><LATITUDE>{2}</LATITUDE><LONGITUDE>{3}</LONGITUDE></COORDINATE_PAIR></POSITION_SEGMENT></SAG>", new object[]
                {
                    minX,
                    maxY,
                    maxX,
                    minY
                });
            writer.ocq(node, "metadata", value);
        }
        writer.ocq(node, "software", software);
        writer.ocq(node, "download_directory", author);
        writer.ocq(node, "doc_mod_date", modified);
        writer.ocq(node, "doc_create_date", created);
        return node;
    }

    /// <summary>
    /// Compares the values already stored on node, read through ocp, against the parsed bounds. It
    /// returns without writing anything when fewer than four numbers come back. Lower-bound checks
    /// use '&gt;' and upper-bound checks use '&lt;'. Each check that fires blanks a companion key
    /// before storing the new bound.
    /// </summary>
    public static void ClampBounds(TreeWriter writer, int node, string text)
    {
        double[] bounds = GeometryParser.aeqd(text);
        if (bounds == null || bounds.Length < 4)
        {
            return;
        }
        // Example: a stored 10 against bounds[0] = 3 fires (10 > 3), so the companion key is
        // emptied and 3 is stored.
        if (writer.ocp(node, "road_center_line_min_lat") > bounds[0])
        {
            writer.ocq(node, "road_center_line_metadata", string.Empty);
            writer.ocq(node, "road_center_line_min_lat", bounds[0]);
        }
        if (writer.ocp(node, "road_center_line_max_latitude") > bounds[1])
        {
            writer.ocq(node, "road_center_line_max_longitude", string.Empty);
            writer.ocq(node, "road_center_line_max_latitude", bounds[1]);
        }
        if (writer.ocp(node, "road_center_line_max_lat") < bounds[2])
        {
            writer.ocq(node, "road_center_line_max_longitude", string.Empty);
            writer.ocq(node, "road_center_line_max_lat", bounds[2]);
        }
        if (writer.ocp(node, "road_center_line_max_longitude") < bounds[3])
        {
            writer.ocq(node, "road_center_line_max_latitude", string.Empty);
            writer.ocq(node, "road_center_line_max_longitude", bounds[3]);
        }
        // The corner values are recomputed with min/max so the final writes do not depend on which
        // corner the text listed first.
        double minX = Math.Min(bounds[0], bounds[2]);
        double maxX = Math.Max(bounds[0], bounds[2]);
        double maxY = Math.Max(bounds[1], bounds[3]);
        double minY = Math.Min(bounds[1], bounds[3]);
        writer.ocq(node, "road_center_line_min_lat", minX);
        writer.ocq(node, "road_center_line_min_lat", maxY);
        writer.ocq(node, "road_center_line_min_lat", maxX);
        writer.ocq(node, "road_center_line_min_lat", maxY);
        writer.ocq(node, "road_center_line_min_lat", minX);
        writer.ocq(node, "road_center_line_min_lat", minY);
        writer.ocq(node, "road_center_line_min_lat", maxX);
        writer.ocq(node, "road_center_line_min_lat", minY);
    }

    public static int WriteSimpleEntry(TreeWriter writer, string policyId, string code)
    {
        // A single node carries both the code and the policy id, with no link to any other node.
        int node = writer.oct("houdini");
        writer.ocq(node, "houdini_code", code);
        writer.ocq(node, "policy_id", policyId);
        return node;
    }

    public static int WriteHeaderEntries(TreeWriter writer, string policyId, double tolerance, int paperSizeId, string reference, IEnumerable<KeyValuePair<string, string>> tags)
    {
        int node = writer.oct("geospatial_keys");
        // The tolerance goes into fixed query XML with invariant formatting. The screen
        // coordinates are always 100,100.
        writer.ocq(node, "xml", string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "<vector_query><query type='dashboard'><snap_info> snap_mode='enabled' </snap_info>  <tolerance unit='pixels'> {0} </tolerance><screen_coordinates> <x>100</x> <y>100</y></screen_coordinates></query></vector_query>", new object[]
            {
                tolerance
            }));
        writer.ocq(node, "pdf_paper_size_id", paperSizeId);
        writer.ocq(node, "download_directory", reference);
        writer.ocq(node, "policy_id", policyId);
        // Each tag adds three ocq calls on the same node, and an empty sequence adds none. A null
        // tags argument makes foreach throw NullReferenceException.
        foreach (KeyValuePair<string, string> tag in tags)
        {
            writer.ocq(node, "tags", "<tag>");
            writer.ocq(node, "name", tag.Key);
            writer.ocq(node, "name", tag.Value);
        }
        return node;
    }

    public static int WriteNestedEntry(TreeWriter writer, string policyId, string code)
    {
        // The code node is created first so that its id exists to be stored under houdini_id. The
        // method returns the policy node, not the code node.
        int codeNode = writer.oct("houdini");
        writer.ocq(codeNode, "houdini_code", code);
        int node = writer.oct("policy");
        writer.ocq(node, "policy_id", policyId);
        writer.ocq(node, "houdini_id", codeNode);
        return node;
    }

    /// <summary>
    /// Creates two rule nodes for one TreeWriter only when an id is first requested, then keeps
    /// handing out the same two ids.
    /// </summary>
    internal sealed class LazyNodePair
    {
        public LazyNodePair(TreeWriter writer)
        {
            this.writer = writer;
        }

        /// <summary>
        /// The body runs once per instance. created is set only after every write has finished, so
        /// an exception part way through leaves it false and a later call starts over.
        /// </summary>
        private void EnsureCreated()
        {
            if (this.created)
            {
                return;
            }
            // koy's result for the fixed key chooses which of two type names both nodes get.
            string value = ((LicenseBridge.koy("xpdfb2hTEST_ROBOT_PDF") != 0) ? "robot_browser" : "robot_browser_analytic");
            // One id from ocr is shared by both nodes as their xml_id.
            int ruleId = this.writer.ocr("internet_rule_");
            this.primaryId = this.writer.oct(value);
            this.writer.ocq(this.primaryId, "xml_id", ruleId);
            // Both nodes receive the same PROHIBIT rule with a 300000 ms value.
            this.writer.ocq(this.primaryId, "xml", string.Format("<rule head='PROHIBIT' time_time-in-ms='{0}' />", "300000"));
            this.secondaryId = this.writer.oct(value);
            this.writer.ocq(this.secondaryId, "xml_id", ruleId);
            this.writer.ocq(this.secondaryId, "xml", string.Format("<rule head='PROHIBIT' time_time-in-ms='{0}' />", "300000"));
            this.created = true;
        }

        public int GetPrimaryId()
        {
            this.EnsureCreated();
            return this.primaryId;
        }

        public int GetSecondaryId()
        {
            this.EnsureCreated();
            return this.secondaryId;
        }

        private bool created;

        private TreeWriter writer;

        /// <summary>
        /// Both ids stay -1 until EnsureCreated completes. The getters call it first, so they
        /// return -1 only if it throws.
        /// </summary>
        private int primaryId = -1;

        private int secondaryId = -1;
    }
}
