/*
 * Builds shape paths for script drawing calls on SpinnerMembers. The style call parses gradient
 * arguments into a fill kept in the spinner's host field. The move, line and curve calls append
 * segments and edges to the counter's shape, multiplying coordinates by 20 and storing them as
 * ints. Paths are a list of lists of Argument segments, and the last segment of the last path is
 * the one being drawn. AppendReset closes that segment back to the start of its same-fill run
 * before a fill change or a new path. The file also holds small refresh bindings, a StringComparer
 * holder, the two boolean singletons and the DomBindings constructors.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

internal abstract partial class ScriptValue : ExpressionBase {
  internal partial class SpinnerValue : ScriptValue.JsObject {
    internal sealed partial class SpinnerMembers : SpinnerValue {
      /// <summary>
      /// Script entry that sets or clears the spinner's fill. It takes a kind string, three
      /// parallel objects of colors, alpha percentages and ratios, a matrix object, and then
      /// optional spread, interpolation and focal values. Any malformed argument returns undefined
      /// without touching host, because host is assigned only after everything has parsed. Errors
      /// from value conversions are propagated.
      /// </summary>
      private ScriptValue ParseStyle(EvalContext a_, ref ScriptValue.CallArguments args) {
        var @this = this;
        ScriptValue e;
        ScriptValue v;
        var ps_rrv = SpinnerValue.FromObject(args.GetObject());
        // GetCounter yields the drawing context whose shape holds the paths; a null result means
        // the receiver cannot draw, so an error is raised before any argument is read.
        var ps_rrw = @this.GetCounter(args.GetObject());
        if (ps_rrw == null) {
          return a_.CreateError(true, StringTable.Get(1990518036), StringTable.Get(1990518470));
        }
        // With no arguments, host is cleared. With one to four arguments, neither branch runs and
        // host keeps its value.
        var ps_rrx = args.GetArgCount();
        if (!(ps_rrx > 0U)) {
          ps_rrv.host = null;
        } else if (ps_rrx >= 5U) {
          e = args.Invoke(a_, 0U, out v);
          if (e != null) return a_.PropagateError(e);
          // Passing the ValueConstants singleton as the first argument, compared by reference,
          // clears the fill instead of parsing one.
          if ((object) v == (object) ScriptValue.ValueConstants.Instance) {
            ps_rrv.host = null;
          } else {
            e = v.GetString(a_, out var imgtype);
            if (e != null) return a_.PropagateError(e);
            GradientFillTarget devlevel = null;
            FocalGradientFill focal = null;
            var case10 = false;
            // The loop runs at most twice: an unmatched six-character kind is lowercased once and
            // compared again, and any other mismatch returns undefined. The second kind becomes a
            // FocalGradientFill only when more than seven arguments are given, because the eighth
            // argument carries the focal point.
            while (devlevel == null) {
              if (imgtype == StringTable.Get(1990518202)) {
                devlevel = new LinearGradientFill();
              } else if (imgtype == StringTable.Get(1990518223)) {
                if (ps_rrx > 7U) {
                  devlevel = focal = new FocalGradientFill();
                } else {
                  devlevel = new RadialGradientFill();
                }
              } else if (!case10 && imgtype.Length == 6) {
                case10 = true;
                imgtype = imgtype.ToLowerInvariant();
              } else {
                return a_.Undefined();
              }
            }

            // Arguments 1 to 3 must be objects that have a member under the same table key, and
            // that member must convert to an unsigned count. The first count must be non-zero and
            // the other two must equal it, so the loop below can read all three with the same
            // index keys.
            e = args.Invoke(a_, 1U, out v);
            if (e != null) return a_.PropagateError(e);
            var colors = v as ScriptValue.JsObject;
            if ((colors == null)) return a_.Undefined();
            e = colors.FindMemberValue(a_, colors, StringTable.Get(1990520979), out var has4length, out v);
            if (e != null) return a_.PropagateError(e);
            if (!has4length) return a_.Undefined();
            e = v.GetUnsignedInt(a_, out uint clength);
            if (e != null) return a_.PropagateError(e);
            // For an unsigned count, the test fails only on zero, so an empty color list returns
            // undefined.
            if ((clength <= 0)) return a_.Undefined();
            e = args.Invoke(a_, 2U, out v);
            if (e != null) return a_.PropagateError(e);
            var xpos = v as ScriptValue.JsObject;
            if ((xpos == null)) return a_.Undefined();
            e = xpos.FindMemberValue(a_, xpos, StringTable.Get(1990520979), out has4length, out v);
            if (e != null) return a_.PropagateError(e);
            if (!has4length) return a_.Undefined();
            e = v.GetUnsignedInt(a_, out uint xlength);
            if (e != null) return a_.PropagateError(e);
            if ((xlength != clength)) return a_.Undefined();
            e = args.Invoke(a_, 3U, out v);
            if (e != null) return a_.PropagateError(e);
            var alphas = v as ScriptValue.JsObject;
            if ((alphas == null)) return a_.Undefined();
            e = alphas.FindMemberValue(a_, alphas, StringTable.Get(1990520979), out has4length, out v);
            if (e != null) return a_.PropagateError(e);
            if (!has4length) return a_.Undefined();
            e = v.GetUnsignedInt(a_, out xlength);
            if (e != null) return a_.PropagateError(e);
            if ((xlength != clength)) return a_.Undefined();
            var alpha = 0.0;
            // One stop is made per index, and each index is turned into an invariant-culture
            // string key used to read the three objects.
            ItemMeasure[] pxav = new ItemMeasure[(int) clength];
            for (var x = 0U; x < clength; x++) {
              var col = 0;
              int ai = 0;
              var idx = x.ToString(NumberFormatInfo.InvariantInfo);
              // The ?? chain stops at the first non-null result: a failed lookup skips the later
              // conversions, and the error is propagated just below.
              e = colors.FindValue(a_, colors, idx, out v, out _) ?? v.GetInt(a_, out col)
                ?? xpos.FindValue(a_, xpos, idx, out v, out _) ?? v.GetInt(a_, out ai);
              if (e != null) return a_.PropagateError(e);
              // The second object holds a percentage that becomes the color's top byte. At 100 or
              // more the byte is all ones. Otherwise the low 24 bits are kept and the byte is the
              // rounded share of 255: for example 50 gives (50*255+50)/100 = 128. Zero or a
              // negative value leaves the byte 0.
              if ((ai >= 100)) {
                col |= -16777216;
              } else {
                col &= 16777215;
                if ((ai > 0)) col |= (ai * 255 + 50) / 100 << 24;
              }
              pxav[(int) x].Bounds = ColorValue2.FromArgb(col);
              e = alphas.FindValue(a_, alphas, idx, out v, out _) ?? v.GetNumber(a_, out alpha);
              if (e != null) return a_.PropagateError(e);
              // Ratios are clamped to 0..255; NaN fails both comparisons and becomes 0.
              if ((alpha >= 255)) {
                pxav[(int) x].Ratio = 255;
              } else if ((alpha > 0)) {
                pxav[(int) x].Ratio = alpha;
              } else {
                pxav[(int) x].Ratio = 0;
              }
            }

            // Stops are attached before the matrix is read, but the fill only takes effect if the
            // rest parses, since host is set last.
            devlevel.Stops = pxav;
            e = args.Invoke(a_, 4U, out v);
            if (e != null) return a_.PropagateError(e);
            var mtrx = v as ScriptValue.JsObject;
            if ((mtrx == null)) return a_.Undefined();
            // The matrix object is accepted in three forms. One has a type string member. Another
            // has two scale members followed by four raw values. The fallback has six members,
            // four of them scaled by 10/16384.
            e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990518236), out var cont_rs, out v);
            if (e != null) return a_.PropagateError(e);
            var xform = new Matrix2();
            // In the typed form, the type string must equal a fixed table value. Each axis
            // combines two members: for example 100 and 50 give ScaleX = 10*(2*100+50) = 2500 and
            // ValueA = 50*10/16384 ≈ 0.0305. A non-zero final member is passed to ApplyRotation.
            if (cont_rs) {
              e = v.GetString(a_, out imgtype);
              if (e != null) return a_.PropagateError(e);
              if ((imgtype != StringTable.Get(1990518253))) return a_.Undefined();
              e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990520510), out var has_mxx, out v);
              if (e != null) return a_.PropagateError(e);
              if (!has_mxx) return a_.Undefined();
              e = v.GetNumber(a_, out xform.ScaleX);
              if (e != null) return a_.PropagateError(e);
              e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990524351), out var has_shearx, out v);
              if (e != null) return a_.PropagateError(e);
              if (!has_shearx) return a_.Undefined();
              e = v.GetNumber(a_, out alpha);
              if (e != null) return a_.PropagateError(e);
              xform.ScaleX = 10.0 * (2.0 * xform.ScaleX + alpha);
              xform.ValueA = alpha * 10.0 / 16384.0;
              e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990520518), out var has_myx, out v);
              if (e != null) return a_.PropagateError(e);
              if (!has_myx) return a_.Undefined();
              e = v.GetNumber(a_, out xform.ScaleY);
              if (e != null) return a_.PropagateError(e);
              e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990524213), out var has_sheary, out v);
              if (e != null) return a_.PropagateError(e);
              if (!has_sheary) return a_.Undefined();
              e = v.GetNumber(a_, out alpha);
              if (e != null) return a_.PropagateError(e);
              xform.ScaleY = 10.0 * (2.0 * xform.ScaleY + alpha);
              xform.ValueD = alpha * 10.0 / 16384.0;
              e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990518263), out var has_tx, out v);
              if (e != null) return a_.PropagateError(e);
              if (!has_tx) return a_.Undefined();
              e = v.GetNumber(a_, out alpha);
              if (e != null) return a_.PropagateError(e);
              if ((alpha != 0)) xform.ApplyRotation(alpha);
            } else {
              // The second form needs both of its first members. They are multiplied by 20 into
              // ScaleX and ScaleY, and the next four members are stored unscaled in ValueA to
              // ValueD.
              e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990520759), out cont_rs, out v);
              if (e != null) return a_.PropagateError(e);
              if (cont_rs) {
                var alphast2 = v;
                e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990520760), out cont_rs, out v);
                if (e != null) return a_.PropagateError(e);
                if (cont_rs) {
                  e = alphast2.GetNumber(a_, out alpha);
                  if (e != null) return a_.PropagateError(e);
                  xform.ScaleX = 20.0 * alpha;
                  e = v.GetNumber(a_, out alpha);
                  if (e != null) return a_.PropagateError(e);
                  xform.ScaleY = 20.0 * alpha;
                  e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990520735), out cont_rs, out v);
                  if (e != null) return a_.PropagateError(e);
                  if (!cont_rs) return a_.Undefined();
                  // Each ?? pairs a conversion with the next member lookup, so one error check
                  // covers both, and cont_rs then reflects the lookup.
                  e = v.GetNumber(a_, out xform.ValueA) ?? mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990520743), out cont_rs, out v);
                  if (e != null) return a_.PropagateError(e);
                  if (!cont_rs) return a_.Undefined();
                  e = v.GetNumber(a_, out xform.ValueB) ?? mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990524237), out cont_rs, out v);
                  if (e != null) return a_.PropagateError(e);
                  if (!cont_rs) return a_.Undefined();
                  e = v.GetNumber(a_, out xform.ValueC) ?? mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990520751), out cont_rs, out v);
                  if (e != null) return a_.PropagateError(e);
                  if (!cont_rs) return a_.Undefined();
                  e = v.GetNumber(a_, out xform.ValueD);
                  if (e != null) return a_.PropagateError(e);
                }
              }

              // This is reached only when the second form's first two members are not both
              // present. The fallback multiplies two values by 20 and scales the other four by
              // 10/16384, so 16384 becomes 10.
              if (!cont_rs) {
                e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990524288), out cont_rs, out v);
                if (e != null) return a_.PropagateError(e);
                if (!cont_rs) return a_.Undefined();
                e = v.GetNumber(a_, out alpha);
                if (e != null) return a_.PropagateError(e);
                xform.ScaleX = 20.0 * alpha;
                e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990524213), out cont_rs, out v);
                if (e != null) return a_.PropagateError(e);
                if (!cont_rs) return a_.Undefined();
                e = v.GetNumber(a_, out alpha);
                if (e != null) return a_.PropagateError(e);
                xform.ScaleY = 20.0 * alpha;
                e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990520735), out cont_rs, out v);
                if (e != null) return a_.PropagateError(e);
                if (!cont_rs) return a_.Undefined();
                e = v.GetNumber(a_, out alpha);
                if (e != null) return a_.PropagateError(e);
                xform.ValueA = alpha * 10.0 / 16384.0;
                e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990520743), out cont_rs, out v);
                if (e != null) return a_.PropagateError(e);
                if (!cont_rs) return a_.Undefined();
                e = v.GetNumber(a_, out alpha);
                if (e != null) return a_.PropagateError(e);
                xform.ValueB = alpha * 10.0 / 16384.0;
                e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990520751), out cont_rs, out v);
                if (e != null) return a_.PropagateError(e);
                if (!cont_rs) return a_.Undefined();
                e = v.GetNumber(a_, out alpha);
                if (e != null) return a_.PropagateError(e);
                xform.ValueC = alpha * 10.0 / 16384.0;
                e = mtrx.FindMemberValue(a_, mtrx, StringTable.Get(1990518271), out cont_rs, out v);
                if (e != null) return a_.PropagateError(e);
                if (!cont_rs) return a_.Undefined();
                e = v.GetNumber(a_, out alpha);
                if (e != null) return a_.PropagateError(e);
                xform.ValueD = alpha * 10.0 / 16384.0;
              }
            }

            // Each comparison is false for NaN and for either infinity, so any non-finite matrix
            // entry returns undefined.
            if ((!(xform.ValueA >= double.MinValue && xform.ValueA <= double.MaxValue) || !(xform.ValueB >= double.MinValue && xform.ValueB <= double.MaxValue) || !(xform.ValueC >= double.MinValue && xform.ValueC <= double.MaxValue) || !(xform.ValueD >= double.MinValue && xform.ValueD <= double.MaxValue) || !(xform.ScaleX >= double.MinValue && xform.ScaleX <= double.MaxValue) || !(xform.ScaleY >= double.MinValue && xform.ScaleY <= double.MaxValue))) return a_.Undefined();
            devlevel.Matrix = xform;
            // For the sixth argument, the first table value keeps the default spread mode, and two
            // others select Reflect or Repeat. An unmatched string of at most seven characters is
            // lowercased and tried once more; anything else is ignored rather than reported.
            if (ps_rrx > 5U) {
              e = args.Invoke(a_, 5U, out v) ?? v.GetString(a_, out imgtype);
              if (e != null) return a_.PropagateError(e);
              var chk99 = false;
              while (true) {
                if (imgtype == StringTable.Get(1990517767)) {
                  break;
                } else if (imgtype == StringTable.Get(1990517769)) {
                  devlevel.Options.SetSpreadMode(SpreadMode.Reflect);
                  break;
                } else if (imgtype == StringTable.Get(1990517791)) {
                  devlevel.Options.SetSpreadMode(SpreadMode.Repeat);
                  break;
                } else if (!chk99 && imgtype.Length <= 7) {
                  chk99 = true;
                  imgtype = imgtype.ToLowerInvariant();
                } else {
                  break;
                }
              }
            }

            // For the seventh argument, a case-insensitive match switches interpolation to
            // LinearRgb; any other string keeps the default.
            if (ps_rrx > 6U) {
              e = args.Invoke(a_, 6U, out v) ?? v.GetString(a_, out imgtype);
              if (e != null) return a_.PropagateError(e);
              if (string.Compare(imgtype, StringTable.Get(1990517804), StringComparison.OrdinalIgnoreCase) == 0) {
                devlevel.Options.SetInterpolation(InterpolationMode.LinearRgb);
              }
            }

            // The focal point is clamped to -1..1: for example -3 becomes -1 and 0.4 stays 0.4.
            if (focal != null && ps_rrx > 7U) {
              e = args.Invoke(a_, 7U, out v) ?? v.GetNumber(a_, out alpha);
              if (e != null) return a_.PropagateError(e);
              if ((alpha <= -1.0)) {
                focal.FocalPoint = -1.0;
              } else if ((alpha >= 1.0)) {
                focal.FocalPoint = 1.0;
              } else {
                focal.FocalPoint = alpha;
              }
            }

            // Host is replaced only here, after every argument has parsed.
            ps_rrv.host = devlevel;
          }
        }
        // Before the new fill applies, the last path's segment is closed back to the start of its
        // same-fill run if it has edges. The methods here add a segment to every inner list as
        // soon as they create it, so the last index is valid for lists they built.
        var History = ps_rrw.GetShape().GetPaths();
        if (History != null && History.Count > 0) {
          var pri_prv = History[History.Count - 1];
          var Seg = pri_prv[pri_prv.Count - 1];
          if (Seg.Edges.Count > 0) @this.AppendReset(pri_prv, Seg);
        }
        return a_.Undefined();
      }

      /// <summary>
      /// Closes the last path's open segment the same way the style call does, then clears host so
      /// later line and curve calls carry no fill.
      /// </summary>
      private ScriptValue ClearLine(EvalContext a_, ref ScriptValue.CallArguments args) {
        var @this = this;
        var ps_rry = SpinnerValue.FromObject(args.GetObject());
        var ctx = @this.GetCounter(args.GetObject());
        if (ctx == null) {
          return a_.CreateError(true, StringTable.Get(1990518036), StringTable.Get(1990518494));
        }
        var History = ctx.GetShape().GetPaths();
        if (History != null && History.Count > 0) {
          var pri_prv = History[History.Count - 1];
          var Seg = pri_prv[pri_prv.Count - 1];
          if (Seg.Edges.Count > 0) @this.AppendReset(pri_prv, Seg);
        }
        ps_rry.host = null;
        return a_.Undefined();
      }

      /// <summary>
      /// Closes a filled run: ca is the path and cb is its last segment. A segment with neither
      /// fill nor alt fill is left open. Earlier segments whose fill and alt fill are the same
      /// references as cb's are followed back until one differs. If the earliest of them starts
      /// elsewhere than cb's end, a straight edge back to that start is appended. For example, a
      /// run starting at (0,0) whose last segment ends at (0,100) gets a line to (0,0).
      /// </summary>
      private void AppendReset(List<Argument> ca, Argument cb) {
        if (cb.Style.FillStyle == null && cb.Style.AltFillStyle == null) return;
        Argument livert = cb;
        int idx = ca.Count - 1;
        // Callers pass the path's last segment, so idx starts at cb's own index. The decrement
        // comes before each read, which means index 0 is still examined.
        while (idx > 0) {
          idx--;
          if ((!object.ReferenceEquals((ca[idx].Style.FillStyle), cb.Style.FillStyle) || !object.ReferenceEquals((ca[idx].Style.AltFillStyle), cb.Style.AltFillStyle))) break;
          livert = ca[idx];
        }
        if ((livert.Start != cb.GetEnd())) {
          Argument.LineEdge g7t0c3__8 = new Argument.LineEdge();
          g7t0c3__8.To = livert.Start;
          cb.Edges.Add(g7t0c3__8);
        }

      }

      /// <summary>
      /// Moves the pen. It starts a new empty segment at the point, or moves the start of the
      /// current segment if that segment has drawn nothing yet. With fewer than two arguments it
      /// returns undefined and changes nothing.
      /// </summary>
      private ScriptValue SetOffset(EvalContext a_, ref ScriptValue.CallArguments args) {
        var @this = this;
        var ctx = @this.GetCounter(args.GetObject());
        if (ctx == null) {
          return a_.CreateError(true, StringTable.Get(1990518036), StringTable.Get(1990518508));
        }

        if ((args.GetArgCount() < 2U)) return a_.Undefined();
        var xpos = 0.0;
        ScriptValue st__1__rrz;
        ScriptValue st__1_rrz = args.Invoke(a_, 0U, out st__1__rrz) ?? st__1__rrz.GetNumber(a_, out xpos);
        if (st__1_rrz != null) return a_.PropagateError(st__1_rrz);
        // Coordinates are multiplied by 20 and later cast to int. Values outside the int range
        // after scaling, and NaN, become 0: for example 10 gives 200, while 2e8 gives 4e9 and is
        // reset to 0.
        xpos *= 20.0;
        if (!(xpos >= -2147483.648e3 && xpos <= 2147483.647e3)) xpos = 0; // Too big for native.
        var ypos = 0.0;
        st__1_rrz = args.Invoke(a_, 1U, out st__1__rrz) ?? st__1__rrz.GetNumber(a_, out ypos);
        if (st__1_rrz != null) return a_.PropagateError(st__1_rrz);
        ypos *= 20.0;
        if (!(ypos >= -2147483.648e3 && ypos <= 2147483.647e3)) ypos = 0; // Too big for native.
        Argument pri = null;
        var shape = ctx.GetShape();
        var History = shape.GetPaths();
        // A missing path list is created and attached; an empty list falls through to the new-path
        // step with pri still null.
        if (History == null || History.Count <= 0) {
          if (History == null) {
            shape.SetPaths(History = new List<List<Argument>>());
          }

        } else {
          var pri_prv = History[History.Count - 1];
          pri = pri_prv[pri_prv.Count - 1];
          // A segment with edges is closed and a new path is started. An edgeless segment is
          // reused only when it is the only segment of its path; otherwise a new path starts as
          // well.
          if (pri.Edges.Count > 0) {
            @this.AppendReset(pri_prv, pri);
            pri = null;
          } else if ((pri_prv.Count > 1)) {
            pri = null;
          }

        }
        if (pri == null) {
          var dbg__5 = new List<Argument>();
          History.Add(dbg__5);
          pri = new Argument();
          pri.Edges = new List<Argument.Edge>();
          dbg__5.Add(pri);
        }
        // The cast truncates toward zero, so a scaled 200.7 is stored as 200.
        pri.Start.X = (int) xpos;
        pri.Start.Y = (int) ypos;
        return a_.Undefined();
      }

      /// <summary>
      /// Draws a straight edge from the pen to the scaled point. When neither a line style
      /// (binding) nor a fill (host) is set, it behaves exactly like the move call.
      /// </summary>
      private ScriptValue AddTextRun(EvalContext a_, ref ScriptValue.CallArguments args) {
        var @this = this;
        var ps_rry = SpinnerValue.FromObject(args.GetObject());
        var ctx = @this.GetCounter(args.GetObject());
        if (ctx == null) {
          return a_.CreateError(true, StringTable.Get(1990518036), StringTable.Get(1990518513));
        }
        if (ps_rry.binding == null && ps_rry.host == null) return @this.SetOffset(a_, ref args);
        if ((args.GetArgCount() < 2U)) return a_.Undefined();
        var xpos = 0.0;
        ScriptValue st__1__rrz;
        ScriptValue st__1_rrz = args.Invoke(a_, 0U, out st__1__rrz) ?? st__1__rrz.GetNumber(a_, out xpos);
        if (st__1_rrz != null) return a_.PropagateError(st__1_rrz);
        xpos *= 20.0;
        if (!(xpos >= -2147483.648e3 && xpos <= 2147483.647e3)) xpos = 0; // Too big for native.
        var ypos = 0.0;
        st__1_rrz = args.Invoke(a_, 1U, out st__1__rrz) ?? st__1__rrz.GetNumber(a_, out ypos);
        if (st__1_rrz != null) return a_.PropagateError(st__1_rrz);
        ypos *= 20.0;
        if (!(ypos >= -2147483.648e3 && ypos <= 2147483.647e3)) ypos = 0; // Too big for native.
        Argument pri = null;
        var shape = ctx.GetShape();
        var History = shape.GetPaths();
        // With no paths yet, a first path holding one fresh segment is created to receive the
        // edge.
        if (History == null || History.Count <= 0) {
          if (History == null) {
            shape.SetPaths(History = new List<List<Argument>>());
          }

          List<Argument> dbg__1;
          {
            dbg__1 = new List<Argument>();
            History.Add(dbg__1);
            pri = new Argument();
            pri.Edges = new List<Argument.Edge>();
            dbg__1.Add(pri);
          }

        } else {
          var pri_Segment = History[History.Count - 1];
          pri = pri_Segment[pri_Segment.Count - 1];
          // A segment that already has edges is continued only if its line and fill styles are the
          // same references as the current ones and it has no alt fill. Otherwise a new segment
          // starts at the old one's end in the same path, so each segment keeps one style. An
          // edgeless segment is reused and restyled.
          if (pri.Edges.Count > 0) {
            var pri_0 = (object)pri.Style.LineStyle != (object)ps_rry.binding || (object)pri.Style.FillStyle != (object)ps_rry.host || pri.Style.AltFillStyle != null;
            if (pri_0) {
              IntPair n__;
              n__ = pri.GetEnd();
              pri = new Argument();
              pri.Start = n__;
              pri.Edges = new List<Argument.Edge>();
              pri_Segment.Add(pri);
            }

          }

        }
        // The receiving segment always takes the current styles, and its alt fill is cleared.
        pri.Style.LineStyle = ps_rry.binding;
        pri.Style.FillStyle = ps_rry.host;
        pri.Style.AltFillStyle = null;
        Argument.LineEdge it;
        it = new Argument.LineEdge();
        it.To.X = (int) xpos;
        it.To.Y = (int) ypos;
        pri.Edges.Add(it);
        return a_.Undefined();
      }

      /// <summary>
      /// Follows the same flow as the line call but takes four arguments, the control point and
      /// then the end point, each scaled by 20 and range-checked. It appends a CurveEdge. With a
      /// style set, fewer than four arguments return undefined.
      /// </summary>
      private ScriptValue AddMargins(EvalContext a_, ref ScriptValue.CallArguments args) {
        var @this = this;
        var ps_rry = SpinnerValue.FromObject(args.GetObject());
        var ctx = @this.GetCounter(args.GetObject());
        if (ctx == null) {
          return a_.CreateError(true, StringTable.Get(1990518036), StringTable.Get(1990518022));
        }

        if (ps_rry.binding == null && ps_rry.host == null) return @this.SetOffset(a_, ref args);
        if ((args.GetArgCount() < 4U)) return a_.Undefined();
        var px = 0.0;
        ScriptValue st__1__rrz;
        ScriptValue st__1_rrz = args.Invoke(a_, 0U, out st__1__rrz) ?? st__1__rrz.GetNumber(a_, out px);
        if (st__1_rrz != null) return a_.PropagateError(st__1_rrz);
        px *= 20.0;
        if (!(px >= -2147483.648e3 && px <= 2147483.647e3)) px = 0; // Too big for native.
        var py = 0.0;
        st__1_rrz = args.Invoke(a_, 1U, out st__1__rrz) ?? st__1__rrz.GetNumber(a_, out py);
        if (st__1_rrz != null) return a_.PropagateError(st__1_rrz);
        py *= 20.0;
        if (!(py >= -2147483.648e3 && py <= 2147483.647e3)) py = 0; // Too big for native.
        var qx = 0.0;
        st__1_rrz = args.Invoke(a_, 2U, out st__1__rrz) ?? st__1__rrz.GetNumber(a_, out qx);
        if (st__1_rrz != null) return a_.PropagateError(st__1_rrz);
        qx *= 20.0;
        if (!(qx >= -2147483.648e3 && qx <= 2147483.647e3)) qx = 0; // Too big for native.
        var qy = 0.0;
        st__1_rrz = args.Invoke(a_, 3U, out st__1__rrz) ?? st__1__rrz.GetNumber(a_, out qy);
        if (st__1_rrz != null) return a_.PropagateError(st__1_rrz);
        qy *= 20.0;
        if (!(qy >= -2147483.648e3 && qy <= 2147483.647e3)) qy = 0; // Too big for native.
        Argument pri = null;
        var shape = ctx.GetShape();
        var History = shape.GetPaths();
        if (History == null || History.Count <= 0) {
          if (History == null) {
            shape.SetPaths(History = new List<List<Argument>>());
          }

          List<Argument> dbg__1;
          {
            dbg__1 = new List<Argument>();
            History.Add(dbg__1);
            pri = new Argument();
            pri.Edges = new List<Argument.Edge>();
            dbg__1.Add(pri);
          }

        } else {
          var pri_Segment = History[History.Count - 1];
          pri = pri_Segment[pri_Segment.Count - 1];
          if (pri.Edges.Count > 0) {
            // This is the same style test as the line call: styles are compared by reference, and
            // any alt fill forces a new segment.
            if ((!object.ReferenceEquals((pri.Style.LineStyle), ps_rry.binding) || !object.ReferenceEquals((pri.Style.FillStyle), ps_rry.host) || pri.Style.AltFillStyle != null)) {
              IntPair s19;
              s19 = pri.GetEnd();
              pri = new Argument();
              pri.Start = s19;
              pri.Edges = new List<Argument.Edge>();
              pri_Segment.Add(pri);
            }

          }

        }
        pri.Style.LineStyle = ps_rry.binding;
        pri.Style.FillStyle = ps_rry.host;
        pri.Style.AltFillStyle = null;
        Argument.CurveEdge wt;
        wt = new Argument.CurveEdge();
        wt.Control.X = (int) px;
        wt.Control.Y = (int) py;
        wt.To.X = (int) qx;
        wt.To.Y = (int) qy;
        pri.Edges.Add(wt);
        return a_.Undefined();
      }

      internal sealed partial class ActionBinding {
        /// <summary>
        /// Context and Target are stored for the refresh that Apply performs.
        /// </summary>
        public EvalContext Context;
        public LayerHandle Target;

        public ActionBinding() {
        }

        /// <summary>
        /// Ignores the item and refreshes the shape reached through Stream, using the stored
        /// Context and Target.
        /// </summary>
        internal void Apply(ShapeBuilder.Item a) {
          Stream.GetShape().Refresh(Context, Stream, Target);
        }

      }

      internal sealed partial class OffsetBinding {
        /// <summary>
        /// These offsets are in script units; Apply multiplies each by 20 before writing it to the
        /// operand.
        /// </summary>
        public double XOffset;
        public double YOffset;
        public EvalContext Context;
        public LayerHandle Target;

        public OffsetBinding() {
        }

        /// <summary>
        /// Only OffsetItem instances are handled, and any other item returns without a refresh. The
        /// operand receives 20 times each offset (1.5 becomes 30) before the shape is refreshed.
        /// </summary>
        internal void Apply(ShapeBuilder.Item a) {
          var offsetItem = a as ShapeBuilder.OffsetItem;
          if (offsetItem == null) return;
          Operand2 operand = offsetItem.Placement.GetOperand();
          operand.X = 20.0 * XOffset;
          operand.Y = 20.0 * YOffset;
          Stream.GetShape().Refresh(Context, Stream, Target);
        }

      }

      internal sealed partial class LayerBuildState {
        /// <summary>
        /// When SourceObject is set, it is resolved against each applied item's target script
        /// object, and the result overwrites ResultValue.
        /// </summary>
        public ScriptValue.JsObject SourceObject;
        public ScriptValue ResultValue;
        public EvalContext Context;
        public LayerHandle Target;

        public LayerBuildState() {
        }

        /// <summary>
        /// Resolution happens before the refresh, and the refresh runs even when SourceObject is
        /// null.
        /// </summary>
        internal void Apply(ShapeBuilder.Item a) {
          if (SourceObject != null) {
            ResultValue = SourceObject.ResolveMember(Context, a.GetTarget().GetScriptObject());
          }
          Stream.GetShape().Refresh(Context, Stream, Target);
        }

      }

    }
  }

  /// <summary>
  /// Auto layout lets the runtime choose how the fields are placed.
  /// </summary>
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  internal struct Realm {
    /// <summary>
    /// This is the comparer the realm carries; the DomBindings constructors take a Realm as their
    /// first argument.
    /// </summary>
    public System.StringComparer Comparer;
    public Realm(System.StringComparer a) {
      this.Comparer = a;
    }

  }
  /// <summary>
  /// The private constructor limits subclasses to the nested FalseValue and TrueValue, and each of
  /// those is sealed with a private constructor and one static Instance.
  /// </summary>
  internal abstract class BooleanValue2 : ScriptValue.ConstantExpression {
    private BooleanValue2() {
    }

    /// <summary>
    /// Returns one of the two shared singletons, so results from here can be compared by reference.
    /// </summary>
    public static ScriptValue.BooleanValue2 FromBool(bool x) {
      return x ? (BooleanValue2) ScriptValue.BooleanValue2.TrueValue.Instance : (BooleanValue2) ScriptValue.BooleanValue2.FalseValue.Instance;
    }

    public override ValueKind GetKind() {
      return ValueKind.Boolean;
    }

    public override ScriptValue.StringLiteral GetTypeName() {
      // A new StringLiteral is built on each call.
      return new ScriptValue.StringLiteral(StringTable.Get(1990522424));
    }

    internal sealed class FalseValue : ScriptValue.BooleanValue2 {
      private FalseValue() {
      }

      public static readonly ScriptValue.BooleanValue2.FalseValue Instance = new ScriptValue.BooleanValue2.FalseValue();
      public override string ToString() {
        return StringTable.Get(1990524855);
      }

      public override bool IsEmpty() {
        return false;
      }

      public override string ConvertToString(ScriptValue.Builder a) {
        return StringTable.Get(1990524855);
      }

      /// <summary>
      /// False converts to 0 in every numeric form and to its table string in text.
      /// </summary>
      public override double ConvertToDouble(ScriptValue.Builder a) {
        return 0.0;
      }

      public override uint ConvertToUInt() {
        return 0U;
      }

      public override ushort ConvertToUShort() {
        return 0;
      }

      public override int ConvertToInt() {
        return 0;
      }

      /// <summary>
      /// Both boolean singletons return true here; the value itself travels in the out parameter, 0
      /// for false.
      /// </summary>
      public override bool ConvertToBoolAndInt(out int a) {
        a = 0;
        return true;
      }

      public override bool ConvertToBoolAndIntChecked(out int a) {
        a = 0;
        return true;
      }

      public override ScriptValue GetString(EvalContext a, out string b) {
        b = StringTable.Get(1990524855);
        // A null return means no error, matching how callers such as the style parser treat a
        // non-null result as an error to propagate.
        return null;
      }

      public override ScriptValue GetNumber(EvalContext a, out double b) {
        b = 0.0;
        return null;
      }

      public override ScriptValue GetInt(EvalContext a, out int b) {
        b = 0;
        return null;
      }

      /// <summary>
      /// The flag is true for both singletons; only the out number differs.
      /// </summary>
      public override ScriptValue GetFlagAndCount(EvalContext a, out bool b, out int e) {
        e = 0;
        b = true;
        return null;
      }

      public override ScriptValue GetFlagAndIndex(EvalContext a, out bool b, out int e) {
        e = 0;
        b = true;
        return null;
      }

      public override ScriptValue Resolve(ScriptValue.Builder a, out ScriptValue.JsObject b) {
        // Wraps the value in a boolean object built by BooleanValue.Create for the given builder.
        b = ScriptValue.BooleanValue.Create(a, false);
        return null;
      }

    }

    internal sealed class TrueValue : ScriptValue.BooleanValue2 {
      private TrueValue() {
      }

      public static readonly ScriptValue.BooleanValue2.TrueValue Instance = new ScriptValue.BooleanValue2.TrueValue();
      public override string ToString() {
        return StringTable.Get(1990524859);
      }

      public override bool IsEmpty() {
        return true;
      }

      public override string ConvertToString(ScriptValue.Builder a) {
        return StringTable.Get(1990524859);
      }

      /// <summary>
      /// True converts to 1 in every numeric form and to its own table string in text.
      /// </summary>
      public override double ConvertToDouble(ScriptValue.Builder a) {
        return 1.0;
      }

      public override uint ConvertToUInt() {
        return 1U;
      }

      public override ushort ConvertToUShort() {
        return 1;
      }

      public override int ConvertToInt() {
        return 1;
      }

      /// <summary>
      /// As with false, the method returns true, and the out parameter carries the value, here 1.
      /// </summary>
      public override bool ConvertToBoolAndInt(out int a) {
        a = 1;
        return true;
      }

      public override bool ConvertToBoolAndIntChecked(out int a) {
        a = 1;
        return true;
      }

      public override ScriptValue GetString(EvalContext a, out string b) {
        b = StringTable.Get(1990524859);
        return null;
      }

      public override ScriptValue GetNumber(EvalContext a, out double b) {
        b = 1.0;
        return null;
      }

      public override ScriptValue GetInt(EvalContext a, out int b) {
        b = 1;
        return null;
      }

      public override ScriptValue GetFlagAndCount(EvalContext a, out bool b, out int e) {
        e = 1;
        b = true;
        return null;
      }

      public override ScriptValue GetFlagAndIndex(EvalContext a, out bool b, out int e) {
        e = 1;
        b = true;
        return null;
      }

      public override ScriptValue Resolve(ScriptValue.Builder a, out ScriptValue.JsObject b) {
        // Wraps the value in a boolean object created with true.
        b = ScriptValue.BooleanValue.Create(a, true);
        return null;
      }

    }
  }

  internal partial class DomBindings : ScriptValue.JsObject {
    /// <summary>
    /// Passes its three arguments unchanged to the JsObject base, for subclasses.
    /// </summary>
    protected DomBindings(ScriptValue.Realm a, ScriptValue.JsObject b, ScriptValue.NativeFunction e) : base(a, b, e) {
    }

    /// <summary>
    /// Takes a new engine handle from CreateEngineHandle, the builder's mathObject cast to
    /// JsObject, and its mutationObserver.
    /// </summary>
    public DomBindings(ScriptValue.Builder a) : base(a.CreateEngineHandle(), (ScriptValue.JsObject) a.mathObject, a.mutationObserver) {
    }

    /// <summary>
    /// Returns the nested ElementPrototype subclass. Its argument order puts the native function
    /// second, while the constructor takes it third.
    /// </summary>
    public static ScriptValue.DomBindings Create(ScriptValue.Realm a, ScriptValue.NativeFunction b, ScriptValue.JsObject e) {
      return new ScriptValue.DomBindings.ElementPrototype(a, b, e);
    }

  }
}
