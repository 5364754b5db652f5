/*
 * Writes report objects through a ReportSink. Each method asks the sink for a new object of a
 * fixed type, sets keyed values on it and returns its id so callers can link objects together.
 * Numeric text is formatted with the invariant culture, so output does not depend on the machine's
 * locale. LayerPair lazily creates two layer objects sharing one stream, and CreateLayer
 * references both by id. ClampBounds edits an existing object instead of creating one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal static class NodeFactory {
    public static int CreateLayer(ReportSink sink, string name, int number, string text, bool enabled, LayerPair  layers) {
        int id;
        id = sink.CreateObject(StringTable.Get(1990467988));
        sink.SetValue(id, StringTable.Get(1990468034), name);
        // Calling FirstLayer creates both layers on first use, so the pair is built at most once
        // per LayerPair.
        sink.SetValue(id, StringTable.Get(1990468051), layers.FirstLayer());
        sink.SetValue(id, StringTable.Get(1990468079), layers.SecondLayer());
        sink.SetValue(id, StringTable.Get(1990468091), number);
        // The same enabled flag is written under two keys, each time as one of two fixed strings.
        sink.SetValue(id, StringTable.Get(1990467592), enabled ? StringTable.Get(1990467616): StringTable.Get(1990467614));
        sink.SetValue(id, StringTable.Get(1990467626), enabled ? StringTable.Get(1990467616): StringTable.Get(1990467614));
        sink.SetValue(id, StringTable.Get(1990467641),  text);
        return id; }


    public static int CreateAnnotation(ReportSink sink, int number, string name, double value, string text, string subject) {
        int id;
        id = sink.CreateObject(StringTable.Get(1990467663));
        // Invariant formatting keeps '.' as the decimal separator whatever the current culture is.
        sink.SetValue(id, StringTable.Get(1990467713), string.Format((System.IFormatProvider) System.Globalization.NumberFormatInfo.InvariantInfo, StringTable.Get(1990467728), (object) value));
        sink.SetValue(id, StringTable.Get(1990467641), text);
        sink.SetValue(id, StringTable.Get(1990467769), subject);
        sink.SetValue(id, StringTable.Get(1990468034), name);
        sink.SetValue(id, StringTable.Get(1990468091), number);
        return id; }


    public static int CreateImageOverlay(ReportSink sink, string rect, string text, string label, string author, System.DateTime date) {
        int id;
        id = sink.CreateObject(StringTable.Get(1990467791));
        sink.SetValue(id, StringTable.Get(1990468034), rect);
        double[] values;
        // Only the first four numbers are used. With fewer numbers, or when parsing fails, the box
        // value is left out but the other values are still written.
        values = ValueParser.ParseNumbers(rect);
        if (values != null && values.Length >= 4) {
            double left, right, top, bottom;
            // The corners are normalized so either corner order gives the same box: the numbers 30
            // 50 10 20 give left 10, right 30, top 50 and bottom 20.
            left = System.Math.Min(values[0], values[2]);
            right = System.Math.Max(values[0], values[2]);
            top = System.Math.Max(values[1], values[3]);
            bottom = System.Math.Min(values[1], values[3]);
            string box;
            box = string.Format((System.IFormatProvider) System.Globalization.NumberFormatInfo.InvariantInfo, StringTable.Get(1990467832), left, top, right, bottom);
            sink.SetValue(id, StringTable.Get(1990469472), box); }

        sink.SetValue(id, StringTable.Get(1990469490), label);
        sink.SetValue(id, StringTable.Get(1990467641),  text);
        sink.SetValue(id, StringTable.Get(1990469507), author);
        sink.SetValue(id, StringTable.Get(1990469528), date);
        return id; }


    /// <summary>
    /// Adjusts stored numeric values of an existing object against the first four numbers of rect,
    /// then writes the normalized corners; a rect with fewer than four numbers leaves the object
    /// unchanged.
    /// </summary>
    public static void ClampBounds(ReportSink sink, int id, string rect) {
        double[] bounds;
        bounds = ValueParser.ParseNumbers(rect);
        if (bounds == null || bounds.Length < 4) {
            return; }

        // The first two stored values are lowered to bounds[0] and bounds[1] when larger, and the
        // next two are raised to bounds[2] and bounds[3] when smaller, each time clearing a
        // companion key. For instance, a stored 12 checked against a bounds[0] of 10 becomes 10.
        if (sink.GetNumber(id, StringTable.Get(1990469550)) >  bounds[0]) {
            sink.SetValue(id, StringTable.Get(1990469561), string.Empty);
            sink.SetValue(id, StringTable.Get(1990469550), bounds[0]); }

        if (sink.GetNumber(id, StringTable.Get(1990469588)) >  bounds[1]) {
            sink.SetValue(id, StringTable.Get(1990469607), string.Empty);
            sink.SetValue(id, StringTable.Get(1990469588), bounds[1]); }

        if (sink.GetNumber(id, StringTable.Get(1990469618)) <  bounds[2]) {
            sink.SetValue(id, StringTable.Get(1990469133), string.Empty);
            sink.SetValue(id, StringTable.Get(1990469618), bounds[2]); }

        if (sink.GetNumber(id, StringTable.Get(1990469144)) <  bounds[3]) {
            sink.SetValue(id, StringTable.Get(1990469163), string.Empty);
            sink.SetValue(id, StringTable.Get(1990469144), bounds[3]); }

        double left, right, top, bottom;
        left = System.Math.Min(bounds[0], bounds[2]);
        right = System.Math.Max(bounds[0], bounds[2]);
        top = System.Math.Max(bounds[1], bounds[3]);
        bottom = System.Math.Min(bounds[1], bounds[3]);
        // Writes the four corners as coordinate pairs in the order left-top, right-top,
        // left-bottom, right-bottom, all under one key.
        sink.SetValue(id, StringTable.Get(1990469190), left);
        sink.SetValue(id, StringTable.Get(1990469190), top);
        sink.SetValue(id, StringTable.Get(1990469190), right);
        sink.SetValue(id, StringTable.Get(1990469190), top);
        sink.SetValue(id, StringTable.Get(1990469190), left);
        sink.SetValue(id, StringTable.Get(1990469190), bottom);
        sink.SetValue(id, StringTable.Get(1990469190), right);
        sink.SetValue(id, StringTable.Get(1990469190), bottom); }


    public static int CreateLink(ReportSink sink, string name, string target) {
        int id;
        id = sink.CreateObject(StringTable.Get(1990469214));
        sink.SetValue(id, StringTable.Get(1990469308), target);
        sink.SetValue(id, StringTable.Get(1990468034),  name);
        return id; }


    public static int CreateAttributeNode(ReportSink sink, string name, double value, int number, string text, IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> attributes) {
        int id;
        id = sink.CreateObject(StringTable.Get(1990469326));
        sink.SetValue(id, StringTable.Get(1990467713), string.Format((System.IFormatProvider) System.Globalization.NumberFormatInfo.InvariantInfo, StringTable.Get(1990468898), (object) value));
        sink.SetValue(id, StringTable.Get(1990468091), number);
        sink.SetValue(id, StringTable.Get(1990467641), text);
        sink.SetValue(id, StringTable.Get(1990468034), name);
        {
            // Dispose runs in finally, so the enumerator is released even when a sink call throws.
            System.Collections.Generic.IEnumerator<KeyValuePair<string, string>> enumerator = attributes.GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    KeyValuePair<string, string> pair;
                    pair = enumerator.Current;
                    // Each pair writes a fixed marker value, then its key and its value under one
                    // shared key, in enumeration order; an empty sequence adds nothing.
                    sink.SetValue(id, StringTable.Get(1990468942), StringTable.Get(1990468947));
                    sink.SetValue(id, StringTable.Get(1990468964), pair.Key);
                    sink.SetValue(id, StringTable.Get(1990468964), pair.Value); } }
            finally {
                if (enumerator != null) {
                    enumerator.Dispose(); } } }

        return id; }


    public static int CreateRelation(ReportSink sink, string name, string target) {
        int targetId, id;
        // The target object is created first because the relation stores its id.
        targetId = sink.CreateObject(StringTable.Get(1990468978));
        sink.SetValue(targetId, StringTable.Get(1990469012), target);
        id = sink.CreateObject(StringTable.Get(1990469018));
        sink.SetValue(id, StringTable.Get(1990468034), name);
        sink.SetValue(id, StringTable.Get(1990468625), targetId);
        return id; }


    /// <summary>
    /// Lazy pair of layer object ids. Both stay -1 until FirstLayer or SecondLayer is first called,
    /// which creates a shared stream and both layers in one step.
    /// </summary>
    internal sealed class LayerPair {
        bool initialized;


        int firstLayer = -1;
        public LayerPair(ReportSink sink) {
            this.sink = sink; }


        int secondLayer = -1;

        void EnsureLayers() {
            if (initialized) {
                return; }

            string typeName;
            // The layer type depends on a setting read here, so later changes to that setting do
            // not affect a pair that is already initialized.
            typeName = LicenseCheck.GetSetting(StringTable.Get(1990504490)) != 0 ? StringTable.Get(1990468229): StringTable.Get(1990468130);
            int streamId;
            streamId = sink.CreateStream(StringTable.Get(1990468341));
            firstLayer = sink.CreateObject(typeName);
            // Both layers reference the same stream id and differ only in the string formatted
            // into their second value.
            sink.SetValue(firstLayer, StringTable.Get(1990467840), streamId);
            sink.SetValue(firstLayer, StringTable.Get(1990467879), string.Format(StringTable.Get(1990467892), (object) StringTable.Get(1990467980)));
            secondLayer = sink.CreateObject(typeName);
            sink.SetValue(secondLayer, StringTable.Get(1990467840), streamId);
            sink.SetValue(secondLayer, StringTable.Get(1990467879), string.Format(StringTable.Get(1990467892), (object) StringTable.Get(1990514570)));
            // The flag is set only after both objects exist, so if a sink call throws, the next
            // call starts over and creates the stream and layers again.
            initialized = true; }


        ReportSink sink;
        public int FirstLayer() {
            EnsureLayers();
            return firstLayer; }


        public int SecondLayer() {
            EnsureLayers();
            return secondLayer; } } }
