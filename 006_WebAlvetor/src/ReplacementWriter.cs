/*
 * Writes a byte line with patched ranges: each locator may yield an OrderedChunk, chunks are
 * sorted by their own ordering, and with none the line is copied unchanged.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal static class ReplacementWriter
{
    public static void WriteWithReplacements(System.IO.BinaryWriter lhdOut, byte[] lhdLine, System.Collections.Generic.IEnumerable<ByteRangeLocatorBase> lhdPatchSet, System.Text.Encoding lhdAsciiEncoding) {
        int lhdPos;
        System.Collections.Generic.List<OrderedChunk> lhdPatchList = new System.Collections.Generic.List<OrderedChunk>();
        foreach (ByteRangeLocatorBase lhdPatch in lhdPatchSet) {
            OrderedChunk lhdInfo = lhdPatch.ReadWithEncoding(lhdLine, lhdAsciiEncoding);
            if (lhdInfo != null) {
                lhdPatchList.Add(lhdInfo);
            }
        }
        if (lhdPatchList.Count <= 0) { lhdOut.Write(lhdLine); return; }
        lhdPatchList.Sort();
        lhdPos = 0;
        foreach (OrderedChunk info in lhdPatchList) {
            // Order is the start and Length the absolute end offset: for a 10-byte line and a
            // chunk at 3 to 6 with data "XY", bytes 0–2, then XY, then 6–9 are written.
            if (lhdPos < info.Order && lhdPos < lhdLine.Length) { lhdOut.Write(lhdLine, lhdPos, info.Order - lhdPos); }
            if (info.Data != null) { lhdOut.Write(info.Data); }
            lhdPos = info.Length;
        }
        if (lhdPos < lhdLine.Length) { lhdOut.Write(lhdLine, lhdPos, lhdLine.Length - lhdPos); }
    }
}
