/*
 * Collects glyph indices into runs that share font, style, size and baseline, tracks their
 * transformed bounds, and encodes them as a DefineText or DefineText2 tag. Callers add indices
 * with AddGlyph into a pending tail after the last run. ProcessGlyphs then resolves each pending
 * index through the font's table, drops entries whose mapped index (hug) is 65535 or more while
 * still moving the pen, and either opens a new run or extends the last one. The transformer and
 * base source combine into effectiveSource, which AddToBounds uses to map glyph boxes.
 * SetTransformer, SetBaseSource and Reset refresh it. WriteTag reads all runs and glyphs and
 * encodes them with one shared scale.
 */
using System;
using System.Collections.Generic;

internal sealed class GlyphRunBuilder
{
   /// <summary>
   /// When set, this handler also produces the tag matrix in WriteTag.
   /// </summary>
   private ItemTransformHandler transformer;
   /// <summary>
   /// Union of transformed glyph boxes; it stays null until a glyph with box data (huh) is
   /// processed.
   /// </summary>
   private Operand2 bounds;
   private Matrix2 baseSource;
   /// <summary>
   /// Holds the base source after the transformer, or the base source itself when there is no
   /// transformer; null means boxes go into bounds unmapped.
   /// </summary>
   private Matrix2 effectiveSource;
   /// <summary>
   /// Entries before the last run's GlyphEnd belong to runs; entries after it are pending until the
   /// next ProcessGlyphs.
   /// </summary>
   private List<GlyphRunBuilder.GlyphEntry> glyphs;
   /// <summary>
   /// Runs are contiguous: each RunInfo.GlyphEnd is the exclusive end index into glyphs, and the
   /// next run starts there.
   /// </summary>
   private List<GlyphRunBuilder.RunInfo> runs;
   public GlyphRunBuilder ()
   {
      glyphs = new List<GlyphRunBuilder.GlyphEntry> ();
      runs = new List<GlyphRunBuilder.RunInfo> ();
   }
   public ItemTransformHandler GetTransformer ()
   {
      return transformer;
   }
   public void SetTransformer (ItemTransformHandler handler)
   {
      if (handler == transformer)
      {
         return;
      }
      transformer = handler;
      UpdateEffectiveSource ();
   }
   public bool IsEmpty ()
   {
      return glyphs.Count <= 0 && !(runs.Count > 0);
   }
   public Operand2 GetBounds ()
   {
      return bounds;
   }
   public Matrix2 GetBaseSource ()
   {
      return baseSource;
   }
   public void SetBaseSource (Matrix2 source)
   {
      if (ReferenceEquals (source, baseSource))
      {
         return;
      }
      baseSource = source;
      UpdateEffectiveSource ();
   }
   private void UpdateEffectiveSource ()
   {
      if (transformer == null)
      {
         effectiveSource = baseSource;
         return;
      }
      ef scale = new ef (1d, 0d, 0d);
      effectiveSource = transformer (baseSource, ref scale);
      // A result that reports true from this check is discarded, so AddToBounds then leaves boxes
      // untransformed.
      if (effectiveSource.__na3753bf27ca8919cb24d3347 ())
      {
         effectiveSource = null;
      }
   }
   public int GetRunCount ()
   {
      return runs.Count;
   }
   public int GetGlyphCount ()
   {
      if (runs.Count > 0)
      {
         // Counts only the pending glyphs after the last run; for example, 10 glyphs with the last
         // run ending at 7 gives 3.
         return glyphs.Count - runs [runs.Count - 1].GlyphEnd;
      }
      return glyphs.Count;
   }
   public Point2D GetRunOrigin ()
   {
      if (runs.Count > 0)
      {
         return runs [0].Origin;
      }
      return default (Point2D);
   }
   public double GetRunEndY ()
   {
      if (runs.Count > 0)
      {
         return runs [runs.Count - 1].Origin.yqz;
      }
      return 0d;
   }
   public double GetRunAdvance ()
   {
      if (runs.Count > 0)
      {
         return runs [runs.Count - 1].AdvanceEnd;
      }
      return 0d;
   }
   public void Reset (bool keepTransformer)
   {
      if (!keepTransformer)
      {
         transformer = null;
      }
      bounds = null;
      baseSource = null;
      // With the transformer kept, effectiveSource is recomputed from a null base source rather
      // than cleared.
      if (transformer == null)
      {
         effectiveSource = null;
      }
      else
      {
         ef scale = new ef (1d, 0d, 0d);
         effectiveSource = transformer (null, ref scale);
         if (effectiveSource.__na3753bf27ca8919cb24d3347 ())
         {
            effectiveSource = null;
         }
      }
      glyphs.Clear ();
      runs.Clear ();
   }
   public bool IsRunChanged (ColorValue2 style, ei font, double size, double originY)
   {
      if (runs.Count <= 0)
      {
         return true;
      }
      GlyphRunBuilder.RunInfo last = runs [runs.Count - 1];
      // A new run is needed when the font id (aega), style, size or baseline y differs from the
      // last run, or when there are no runs.
      return last.Font.aega () != font.eza ().aega () || last.Style != style || last.MaxSize != size || last.Origin.yqz != originY;
   }
   public void AddGlyph (uint glyphIndex)
   {
      glyphs.Add (new GlyphRunBuilder.GlyphEntry (glyphIndex, 0d));
   }
   private void AddToBounds (nw info, double originX, double originY, double size)
   {
      if (info.huh () == null)
      {
         return;
      }
      // Box values from huh are scaled by size and offset by the pen; for example, fcg 0.1 at size
      // 12 and originX 100 gives left 101.2.
      double left = originX + size * info.huh ().fcg;
      double top = originY + size * info.huh ().fch;
      double width = size * info.huh ().fci;
      double height = size * info.huh ().fcj;
      if (effectiveSource != null)
      {
         effectiveSource.ahnn (left, top, width, height, out left, out top, out width, out height);
      }
      if (bounds == null)
      {
         bounds = new Operand2 (left, top, width, height);
      }
      else
      {
         bounds.fcm (left, top, width, height);
      }
   }
   public void ProcessGlyphs (ColorValue2 style, ei font, double size, double spacing, double wordSpacing, Point2D origin, out double position)
   {
      position = origin.yqy;
      // Advances from hui are in thousandths of the size; for example, size 12 and hui 500 give 6,
      // plus spacing.
      double scale = size / 1000d;
      // Only the pending tail, from the last run's GlyphEnd to the end of the list, is processed.
      int start = runs.Count <= 0 ? 0 : runs [runs.Count - 1].GlyphEnd;
      int end = glyphs.Count;
      int index = start;
      GlyphRunBuilder.GlyphEntry entry;
      nw info;
      // Leading unmapped glyphs only move position. If every pending glyph is unmapped, all of
      // them are removed and no run is added, but position still reports the advanced pen.
      while (true)
      {
         if (index >= end)
         {
            glyphs.RemoveRange (start, index - start);
            return;
         }
         entry = glyphs [index];
         info = font.ezb () [entry.GlyphIndex];
         if (info.hug () < 65535)
         {
            break;
         }
         position = position + (scale * info.hui () + spacing);
         if (info.huj ())
         {
            position = position + wordSpacing;
         }
         index++;
      }
      // position stays at the pen of the first kept glyph and becomes the new run's x; current
      // advances through every later glyph.
      double current = position;
      while (true)
      {
         AddToBounds (info, current, origin.yqz, size);
         // The stored index is replaced by the mapped index from hug, and the advance is computed
         // once and kept with the entry.
         entry.GlyphIndex = info.hug ();
         entry.Advance = scale * info.hui () + spacing;
         if (info.huj ())
         {
            entry.Advance += wordSpacing;
         }
         glyphs [index] = entry;
         current += entry.Advance;
         // Removing skipped entries shifts the list left, so end and index are pulled back by the
         // same count to keep pointing at the kept glyph.
         if (start < index)
         {
            glyphs.RemoveRange (start, index - start);
            end -= index - start;
            index = start;
         }
         start = index = index + 1;
         bool found = false;
         // Finds the next mapped glyph. Unmapped glyphs on the way add their advance to current
         // but are removed on the next pass or after the loop.
         while (index < end)
         {
            entry = glyphs [index];
            info = font.ezb () [entry.GlyphIndex];
            if (info.hug () < 65535)
            {
               found = true;
               break;
            }
            current += scale * info.hui () + spacing;
            if (info.huj ())
            {
               current += wordSpacing;
            }
            index++;
         }
         if (!found)
         {
            break;
         }
      }
      if (start < index)
      {
         glyphs.RemoveRange (start, index - start);
         end -= index - start;
      }
      // A new run records origin with x set to position and current as its AdvanceEnd.
      if (IsRunChanged (style, font, size, origin.yqz))
      {
         origin.yqy = position;
         runs.Add (new GlyphRunBuilder.RunInfo (font.eza (), style, origin, current, size, end));
      }
      else
      {
         // When the run continues, the gap between the previous AdvanceEnd and this batch's first
         // kept glyph is added to the run's last glyph. For example, an AdvanceEnd of 50 and a
         // position of 54 add 4, so encoded advances stay continuous.
         GlyphRunBuilder.RunInfo last = runs [runs.Count - 1];
         entry = glyphs [last.GlyphEnd - 1];
         entry.Advance += position - last.AdvanceEnd;
         glyphs [last.GlyphEnd - 1] = entry;
         last.AdvanceEnd = current;
         last.GlyphEnd = end;
         runs [runs.Count - 1] = last;
      }
      // The caller receives the pen after the last processed glyph.
      position = current;
   }
   public anu WriteTag (ByteWriter writer, ushort id)
   {
      // With no runs, a minimal tag is written: a zero rectangle, an identity matrix and three
      // zero bytes. The returned start is the writer position minus the header and body.
      if (runs.Count <= 0)
      {
         AffineTransform identity = default (AffineTransform);
         identity.Reset ();
         uint emptyLength = 5u + ByteWriter.tqh (0, 0, 0, 0) + ByteWriter.tqk (ref identity);
         writer.tqe (emptyLength, AtomKind.DefineText);
         writer.tpw (id);
         writer.tqj (0, 0, 0, 0);
         writer.tql (ref identity);
         writer.tpv (0);
         writer.tpv (0);
         writer.tpv (0);
         return new anu (id, writer.tpj () - (2u + emptyLength), 2u + emptyLength);
      }
      double originX = 0d;
      double originY = 0d;
      int colorMode = 1;
      uint maxGlyph = 0u;
      double advanceSum = 0d;
      double advanceError = 0d;
      double offsetSum = 0d;
      double offsetError = 0d;
      double maxSize = 0d;
      int glyphIndex = 0;
      for (int runIndex = 0; runIndex < runs.Count; runIndex++)
      {
         GlyphRunBuilder.RunInfo run = runs [runIndex];
         // Any run whose style wfs is below 255 switches to DefineText2, which uses 4-byte colors
         // instead of 3.
         if (colorMode <= 1 && run.Style.wfs < 255)
         {
            colorMode = 2;
         }
         // The first pass sums run offsets from the first run's origin, sums glyph advances, and
         // finds the largest size; each sum is kept as an aekd sum and error pair.
         if (runIndex > 0)
         {
            MathHelper.aekd (ref offsetSum, ref offsetError, run.Origin.yqy - originX);
            MathHelper.aekd (ref offsetSum, ref offsetError, run.Origin.yqz - originY);
         }
         else
         {
            originX = run.Origin.yqy;
            originY = run.Origin.yqz;
         }
         if (run.MaxSize > maxSize)
         {
            maxSize = run.MaxSize;
         }
         for (; glyphIndex < run.GlyphEnd; glyphIndex++)
         {
            GlyphRunBuilder.GlyphEntry entry = glyphs [glyphIndex];
            if (entry.GlyphIndex > maxGlyph)
            {
               maxGlyph = entry.GlyphIndex;
            }
            MathHelper.aekd (ref advanceSum, ref advanceError, entry.Advance);
         }
      }
      int glyphBits = ByteWriter.tqv (maxGlyph);
      double advanceMagnitude = MathHelper.aekb (advanceSum, advanceError);
      double offsetMagnitude = MathHelper.aekb (offsetSum, offsetError);
      double sizeMagnitude = MathHelper.aekc (maxSize);
      // The exponent is at least -7, so scale is at most 128. For example, an advance magnitude of
      // 40 gives 8, and offsets of 10 with a size of 20 give 4, so the exponent is 8 and the scale
      // is 1/256.
      double exponent = Math.Max (-7d, Math.Max (advanceMagnitude - 32d, Math.Max (offsetMagnitude, sizeMagnitude) - 16d));
      double scale = Math.Pow (0.5, exponent);
      writer.tqe (63u, colorMode < 2 ? AtomKind.DefineText : AtomKind.DefineText2);
      long lengthPosition = writer.tpj ();
      // This zero is a length placeholder at lengthPosition; tpp overwrites it with the final
      // length after all records are written.
      writer.tpy (0u);
      writer.tpw (id);
      // Scaling by 1/scale at the first run's origin maps encoded units back into source space.
      ef transformScale = new ef (1d / scale, originX, originY);
      // Without a transformer the scale and origin are undone first and the base source (identity
      // when null) applied after them.
      AffineTransform matrix = new AffineTransform (transformer != null ? transformer (baseSource, ref transformScale)
         : new Matrix2 (baseSource ?? new Matrix2 (), new Matrix2 (1d / scale, 0d, 0d, 1d / scale, originX, originY)));
      // length starts at 5 plus the sizes of the rectangle and the matrix, and then counts every
      // byte written by the records.
      uint length = 5u + writer.tqi (bounds ?? new Operand2 ()) + writer.tql (ref matrix);
      writer.tpv ((byte) glyphBits);
      byte advanceBits = MathHelper.aejq (advanceMagnitude - exponent);
      if (advanceBits <= 0)
      {
         advanceBits = 1;
      }
      writer.tpv (advanceBits);
      // This is the inverse mapping, used to place each run's origin in encoded units.
      transformScale = new ef (scale, -originX, -originY);
      int x = 0;
      short y = 0;
      ColorValue2 color = default (ColorValue2);
      ushort fontId = 0;
      ushort fontSize = 0;
      glyphIndex = 0;
      for (int runIndex = 0; runIndex < runs.Count; runIndex++)
      {
         GlyphRunBuilder.RunInfo run = runs [runIndex];
         // Font and size are written only when they change and color only when it changes, with
         // both always written for the first run. x and y are written only when they differ from
         // the running values, and x also advances by each encoded glyph advance.
         dge flags = default (dge);
         flags.aiyn (true);
         ushort size = MathHelper.aejr (scale * run.MaxSize);
         if (runIndex <= 0 || size != fontSize || run.Font.aega () != fontId)
         {
            fontSize = size;
            fontId = run.Font.aega ();
            flags.aiyl (true);
         }
         if (runIndex <= 0 || run.Style != color)
         {
            color = run.Style;
            flags.aiyj (true);
         }
         int newX = MathHelper.aeju (transformScale.eyi (run.Origin.yqy));
         if (newX != x)
         {
            x = newX;
            flags.aiyf (true);
         }
         short newY = MathHelper.aejs (transformScale.eyj (run.Origin.yqz));
         if (newY != y)
         {
            y = newY;
            flags.aiyh (true);
         }
         writer.tpv (flags.aiyc ());
         length += 2u;
         if (flags.aiyk ())
         {
            writer.tpw (fontId);
            length += 2u;
         }
         if (flags.aiyi ())
         {
            if (colorMode < 2)
            {
               writer.tqf (color);
               length += 3u;
            }
            else
            {
               writer.tqg (color);
               length += 4u;
            }
         }
         if (flags.aiye ())
         {
            writer.tpx (MathHelper.aejs ((float) x));
            length += 2u;
         }
         if (flags.aiyg ())
         {
            writer.tpx (y);
            length += 2u;
         }
         if (flags.aiyk ())
         {
            writer.tpw (fontSize);
            length += 2u;
         }
         // The glyph count byte is capped at 255, so longer runs are split. For example, 300
         // glyphs become records of 255 and 45.
         writer.tpv (run.GlyphEnd - glyphIndex >= 255 ? (byte) 255 : (byte) (run.GlyphEnd - glyphIndex));
         int bitsPerGlyph = glyphBits + advanceBits;
         int bitCount = 0;
         byte remaining = 255;
         while (glyphIndex < run.GlyphEnd)
         {
            // After 255 glyphs the bit buffer is flushed and a continuation record starts with
            // flag byte 128 and a new count, which accounts for the 2 extra bytes.
            if (remaining <= 0)
            {
               remaining = 255;
               writer.tps ();
               length += 2u + (uint) (bitCount + 7) / 8u;
               bitCount = 0;
               writer.tpv (128);
               writer.tpv (run.GlyphEnd - glyphIndex >= 255 ? (byte) 255 : (byte) (run.GlyphEnd - glyphIndex));
            }
            GlyphRunBuilder.GlyphEntry entry = glyphs [glyphIndex];
            writer.tqt ((int) entry.GlyphIndex, glyphBits);
            int advance = MathHelper.aejt (scale * entry.Advance, (int) advanceBits);
            writer.tqt (advance, advanceBits);
            x += advance;
            bitCount += bitsPerGlyph;
            glyphIndex++;
            remaining--;
         }
         writer.tps ();
         // Bits are rounded up to whole bytes; for example, 3 glyphs at 14 bits each make 42 bits,
         // which is 6 bytes.
         length += (uint) (bitCount + 7) / 8u;
      }
      // A zero byte ends the record list. The returned length of 6 + length also covers the tag
      // header that starts 2 bytes before lengthPosition.
      writer.tpv (0);
      writer.tpp (lengthPosition, length);
      return new anu (id, lengthPosition - 2L, 6u + length);
   }
   private struct GlyphEntry
   {
      public uint GlyphIndex;
      public double Advance;
      public GlyphEntry (uint glyphIndex, double advance)
      {
         GlyphIndex = glyphIndex;
         Advance = advance;
      }
   }
   /// <summary>
   /// Origin.yqy is the pen at the run's first kept glyph, AdvanceEnd is the pen after its last
   /// glyph, and GlyphEnd is its exclusive end in glyphs.
   /// </summary>
   private struct RunInfo
   {
      public cpq Font;
      public ColorValue2 Style;
      public Point2D Origin;
      public double AdvanceEnd;
      public double MaxSize;
      public int GlyphEnd;
      public RunInfo (cpq font, ColorValue2 style, Point2D origin, double advanceEnd, double maxSize, int glyphEnd)
      {
         Font = font;
         Style = style;
         Origin = origin;
         AdvanceEnd = advanceEnd;
         MaxSize = maxSize;
         GlyphEnd = glyphEnd;
      }
   }
}
