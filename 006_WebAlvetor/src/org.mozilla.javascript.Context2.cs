internal abstract partial class Expression2 : RegisterOperandBase {
    internal partial class ActionBuilder : ScriptObject {
        internal sealed partial class ActionReader : ActionBuilder {
            /// <summary>
            /// Reads up to eight script arguments into a gradient fill and stores it in the
            /// builder's cursorState, which AddPoint and AddGradient later copy into each path's
            /// StyleMap.First. With no arguments the fill is cleared. With one to four arguments
            /// cursorState is left as it was. With five or more, argument 0 picks the gradient
            /// kind, 1 to 3 give colors, alphas and ratios, 4 the matrix, 5 the spread, 6 the
            /// interpolation and 7 the focal radius. Any argument that fails a check returns before
            /// cursorState changes.
            /// </summary>
            private Expression2 ParseLayerData(Evaluator2 evaluator, ref CallArgs args) {
                Expression2 error;
                ScriptObject matrixObject;
                AffineMatrix3 matrix;
                Expression2 value;
                bool found;
                double number;
                string text;
                PartsNode gradient;
                uint index;
                int color;
                uint count;
                FocalGradientSource focal;
                bool lowered;
                ScriptObject colors, alphas, ratios;
                PositionedValue[] stops;
                System.Collections.Generic.List<System.Collections.Generic.List<PathBuilder2>> groups;
                uint stopCount;
                // builder comes from the same target as node. Its cursorState and source fields
                // are the fill state shared with ResetLayer, AddPoint and AddGradient.
                ActionBuilder builder = ActionBuilder.FromTarget(args.GetTarget());
                int alpha;
                string key;
                System.Collections.Generic.List<PathBuilder2> group;
                // A target that yields no SequenceNode is reported as an error rather than as
                // null, so none of the argument checks run for it.
                SequenceNode node = AsSource(args.GetTarget());
                if (node == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043416));
                }
                count = args.GetArgumentCount();
                PathBuilder2 last;
                // count is unsigned, so this is the zero-argument case. The fill is cleared, but
                // the last path is still closed by the step at the end.
                if (count <= 0u) {
                    builder.cursorState = null;
                } else if (count >= 5u) {
                    error = args.GetArgument(evaluator, 0u, out value);
                    if (error != null) {
                        return evaluator.NullToUndefined(error);
                    }
                    // An undefined first argument clears the fill the same way as calling with no
                    // arguments.
                    if (value == Undefined.Instance) {
                        builder.cursorState = null;
                    } else {
                        error = value.ToText(evaluator, out text);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        // Each pass either picks a gradient kind or lowercases text once, and
                        // lowered blocks a second lowercase, so the loop runs at most twice. Only
                        // text of length 6 gets the lowercase retry; any other text that doesn't
                        // match exactly returns null.
                        gradient = null;
                        focal = null;
                        lowered = false;
                        while (gradient == null) {
                            if (text == ManifestStrings.ResolveString(-42044268)) {
                                gradient = new LinearGradientFill();
                            } else if (text == ManifestStrings.ResolveString(-42044191)) {
                                // With more than seven arguments the radial kind becomes a
                                // FocalGradientSource. It is also kept in focal so that argument 7
                                // can set its radius further down.
                                if (count > 7u) {
                                    gradient = focal = new FocalGradientSource();
                                } else {
                                    gradient = new RadialGradientSpec();
                                }
                            } else if (lowered || text.Length != 6) {
                                // Returning here also skips the closing step at the end, so both
                                // cursorState and the open path stay as they were.
                                return evaluator.PushNull();
                            } else {
                                lowered = true;
                                text = text.ToLowerInvariant();
                            }
                        }
                        // Arguments 1, 2 and 3 must each be script objects with an own size
                        // member. The colors size sets stopCount, and the alphas and ratios sizes
                        // must equal it, so 3 colors with 2 alphas returns null.
                        error = args.GetArgument(evaluator, 1u, out value);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        colors = value as ScriptObject;
                        if (colors == null) {
                            return evaluator.PushNull();
                        }
                        error = colors.GetOwnValue(evaluator, colors, ManifestStrings.ResolveString(-42049091), out found, out value);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        if (!found) {
                            return evaluator.PushNull();
                        }
                        error = value.ToUInt(evaluator, out stopCount);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        // Zero stops returns null. Otherwise stopCount sizes the stops array and
                        // bounds the loop below.
                        if (stopCount <= 0u) {
                            return evaluator.PushNull();
                        }
                        error = args.GetArgument(evaluator, 2u, out value);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        alphas = value as ScriptObject;
                        if (alphas == null) {
                            return evaluator.PushNull();
                        }
                        error = alphas.GetOwnValue(evaluator, alphas, ManifestStrings.ResolveString(-42049091), out found, out value);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        if (!found) {
                            return evaluator.PushNull();
                        }
                        uint length;
                        error = value.ToUInt(evaluator, out length);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        if (length != stopCount) {
                            return evaluator.PushNull();
                        }
                        error = args.GetArgument(evaluator, 3u, out value);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        ratios = value as ScriptObject;
                        if (ratios == null) {
                            return evaluator.PushNull();
                        }
                        error = ratios.GetOwnValue(evaluator, ratios, ManifestStrings.ResolveString(-42049091), out found, out value);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        if (!found) {
                            return evaluator.PushNull();
                        }
                        error = value.ToUInt(evaluator, out length);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        if (length != stopCount) {
                            return evaluator.PushNull();
                        }
                        // number carries each ratio through the clamp below and starts at 0.
                        number = 0d;
                        stops = new PositionedValue[(int)stopCount];
                        Expression2 firstValue;
                        // Each stop reads the element at index, under an invariant-culture string
                        // key, from colors, alphas and ratios. Each ?? chain stops at the first
                        // lookup or conversion that reports an error.
                        for (index = 0u; index < stopCount; index++) {
                            color = 0;
                            alpha = 0;
                            key = index.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                            ScriptObject holder;
                            error = colors.GetValue(evaluator, colors, key, out value, out holder) ?? value.ToInt32(evaluator, out color) ?? alphas.GetValue(evaluator, alphas, key, out value, out holder) ?? value.ToInt32(evaluator, out alpha);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            // Alpha is a percentage folded into the top byte of color. At 100 or
                            // more the byte becomes 255, and at 0 or less it becomes 0. In between
                            // it is rounded: alpha 50 gives (50*255+50)/100 = 128. Clearing the
                            // top byte first drops any alpha bits the color value already carried.
                            if (alpha >= 100) {
                                color |= -16777216;
                            } else {
                                color &= 16777215;
                                if (alpha > 0) {
                                    color |= (alpha * 255 + 50) / 100 << 24;
                                }
                            }
                            stops[(int)index].Color = Color32.FromArgb(color);
                            error = ratios.GetValue(evaluator, ratios, key, out value, out holder) ?? value.ToNumber(evaluator, out number);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            // Ratios are clamped to 0..255, so 300 becomes 255 and -4 becomes 0. A
                            // NaN ratio fails both comparisons and lands on 0.
                            if (number >= 255d) {
                                stops[(int)index].Position = 255d;
                            } else if (number > 0d) {
                                stops[(int)index].Position = number;
                            } else {
                                stops[(int)index].Position = 0d;
                            }
                        }
                        gradient.Children = stops;
                        error = args.GetArgument(evaluator, 4u, out value);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        // Argument 4 must be a script object. Which of its members exist selects
                        // one of three matrix forms below, and a missing member within the
                        // selected form returns null.
                        matrixObject = value as ScriptObject;
                        if (matrixObject == null) {
                            return evaluator.PushNull();
                        }
                        error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42044174), out found, out value);
                        if (error != null) {
                            return evaluator.NullToUndefined(error);
                        }
                        // matrix starts from new AffineMatrix3(), so any entry the selected form
                        // doesn't assign keeps that starting value.
                        matrix = new AffineMatrix3();
                        // When the first member exists, its text must equal one fixed string. Two
                        // pairs of members then each give an offset and a scale, and a fifth
                        // member gives a rotation.
                        if (found) {
                            error = value.ToText(evaluator, out text);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            if (text != ManifestStrings.ResolveString(-42044221)) {
                                return evaluator.PushNull();
                            }
                            error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42041456), out found, out value);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            if (!found) {
                                return evaluator.PushNull();
                            }
                            // ToNumber writes the first value of the pair straight into
                            // matrix.OffsetX. The ?? fetches the second member only if that
                            // conversion succeeded.
                            error = value.ToNumber(evaluator, out matrix.OffsetX) ?? matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42046319), out found, out value);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            if (!found) {
                                return evaluator.PushNull();
                            }
                            error = value.ToNumber(evaluator, out number);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            // Both values of the pair go into the offset, and the second alone
                            // into the scale. For 100 and 50, OffsetX = 10*(2*100+50) = 2500 and
                            // M11 = 50*10/16384, about 0.0305.
                            matrix.OffsetX = 10d * (2d * matrix.OffsetX + number);
                            matrix.M11 = number * 10d / 16384d;
                            error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42041368), out found, out value);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            if (!found) {
                                return evaluator.PushNull();
                            }
                            error = value.ToNumber(evaluator, out matrix.OffsetY) ?? matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42046437), out found, out value);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            if (!found) {
                                return evaluator.PushNull();
                            }
                            error = value.ToNumber(evaluator, out number);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            // The vertical pair is folded the same way: OffsetY comes from both
                            // values and M22 from the second.
                            matrix.OffsetY = 10d * (2d * matrix.OffsetY + number);
                            matrix.M22 = number * 10d / 16384d;
                            error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42044199), out found, out value);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            if (!found) {
                                return evaluator.PushNull();
                            }
                            error = value.ToNumber(evaluator, out number);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            // A zero angle skips Rotate. A nonzero one is applied only after both
                            // offsets and both scales are in the matrix.
                            if (number != 0d) {
                                matrix.Rotate(number);
                            }
                        } else {
                            // Without that first member, the form depends on which members exist.
                            // If both members read here are present, all six entries are taken as
                            // given and only the offsets are scaled.
                            error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42041703), out found, out value);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            if (found) {
                                firstValue = value;
                                error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42041706), out found, out value);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                if (found) {
                                    error = firstValue.ToNumber(evaluator, out number);
                                    if (error != null) {
                                        return evaluator.NullToUndefined(error);
                                    }
                                    // In this form the offsets are multiplied by 20, while M11,
                                    // M12, M21 and M22 are stored unscaled. Values 5 and 7 give
                                    // OffsetX 100 and OffsetY 140.
                                    matrix.OffsetX = 20d * number;
                                    error = value.ToNumber(evaluator, out number);
                                    if (error != null) {
                                        return evaluator.NullToUndefined(error);
                                    }
                                    matrix.OffsetY = 20d * number;
                                    error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42041679), out found, out value);
                                    if (error != null) {
                                        return evaluator.NullToUndefined(error);
                                    }
                                    if (!found) {
                                        return evaluator.PushNull();
                                    }
                                    // Each entry is written straight into the matrix, and the next
                                    // member is fetched only when that conversion succeeded.
                                    error = value.ToNumber(evaluator, out matrix.M11) ?? matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42041719), out found, out value);
                                    if (error != null) {
                                        return evaluator.NullToUndefined(error);
                                    }
                                    if (!found) {
                                        return evaluator.PushNull();
                                    }
                                    error = value.ToNumber(evaluator, out matrix.M12) ?? matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42046365), out found, out value);
                                    if (error != null) {
                                        return evaluator.NullToUndefined(error);
                                    }
                                    if (!found) {
                                        return evaluator.PushNull();
                                    }
                                    error = value.ToNumber(evaluator, out matrix.M21) ?? matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42041727), out found, out value);
                                    if (error != null) {
                                        return evaluator.NullToUndefined(error);
                                    }
                                    if (!found) {
                                        return evaluator.PushNull();
                                    }
                                    error = value.ToNumber(evaluator, out matrix.M22);
                                    if (error != null) {
                                        return evaluator.NullToUndefined(error);
                                    }
                                }
                            }
                            // found is false here only when one of the first two members was
                            // absent, because every later miss in that form has already returned.
                            // In that case a second set of six members is required.
                            if (!found) {
                                error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42046290), out found, out value);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                if (!found) {
                                    return evaluator.PushNull();
                                }
                                error = value.ToNumber(evaluator, out number);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                // In this form offsets are multiplied by 20 and each matrix entry
                                // by 10/16384. An entry of 16384 becomes 10, and 1638.4 becomes 1.
                                matrix.OffsetX = 20d * number;
                                error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42046437), out found, out value);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                if (!found) {
                                    return evaluator.PushNull();
                                }
                                error = value.ToNumber(evaluator, out number);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                matrix.OffsetY = 20d * number;
                                error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42041679), out found, out value);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                if (!found) {
                                    return evaluator.PushNull();
                                }
                                error = value.ToNumber(evaluator, out number);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                matrix.M11 = number * 10d / 16384d;
                                error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42041719), out found, out value);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                if (!found) {
                                    return evaluator.PushNull();
                                }
                                error = value.ToNumber(evaluator, out number);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                matrix.M12 = number * 10d / 16384d;
                                error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42041727), out found, out value);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                if (!found) {
                                    return evaluator.PushNull();
                                }
                                error = value.ToNumber(evaluator, out number);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                matrix.M21 = number * 10d / 16384d;
                                error = matrixObject.GetOwnValue(evaluator, matrixObject, ManifestStrings.ResolveString(-42044207), out found, out value);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                if (!found) {
                                    return evaluator.PushNull();
                                }
                                error = value.ToNumber(evaluator, out number);
                                if (error != null) {
                                    return evaluator.NullToUndefined(error);
                                }
                                matrix.M22 = number * 10d / 16384d;
                            }
                        }
                        // Each bound test is false for NaN and for either infinity, so any such
                        // entry returns null. Finite values of any size pass.
                        if (!(matrix.M11 >= double.MinValue) || !(matrix.M11 <= double.MaxValue) || !(matrix.M12 >= double.MinValue) || !(matrix.M12 <= double.MaxValue) || !(matrix.M21 >= double.MinValue) || !(matrix.M21 <= double.MaxValue) || !(matrix.M22 >= double.MinValue) || !(matrix.M22 <= double.MaxValue) || !(matrix.OffsetX >= double.MinValue) || !(matrix.OffsetX <= double.MaxValue) || !(matrix.OffsetY >= double.MinValue) || !(matrix.OffsetY <= double.MaxValue)) {
                            return evaluator.PushNull();
                        }
                        // The matrix is attached only after the check, so a rejected matrix never
                        // reaches cursorState.
                        gradient.Primary = matrix;
                        // Argument 5 names the spread. The first of three fixed strings keeps the
                        // default, and the other two set reflect or repeat. Text of 7 characters
                        // or fewer that matches none gets one lowercase retry. Anything still
                        // unmatched keeps the default without raising an error.
                        if (count > 5u) {
                            error = args.GetArgument(evaluator, 5u, out value) ?? value.ToText(evaluator, out text);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            lowered = false;
                            while (true) {
                                if (text == ManifestStrings.ResolveString(-42044119)) {
                                    break;
                                }
                                if (text == ManifestStrings.ResolveString(-42044121)) {
                                    gradient.Secondary.SetSpreadMethod(GradientSpreadMethod.spreadReflect);
                                    break;
                                }
                                if (text == ManifestStrings.ResolveString(-42044111)) {
                                    gradient.Secondary.SetSpreadMethod(GradientSpreadMethod.spreadRepeat);
                                    break;
                                }
                                if (lowered || text.Length > 7) {
                                    break;
                                }
                                lowered = true;
                                text = text.ToLowerInvariant();
                            }
                        }
                        // Argument 6 sets scRGBLinearInterpolation only on a case-insensitive
                        // match with one fixed string; any other text is ignored.
                        if (count > 6u) {
                            error = args.GetArgument(evaluator, 6u, out value) ?? value.ToText(evaluator, out text);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            if (string.Compare(text, ManifestStrings.ResolveString(-42044158), System.StringComparison.OrdinalIgnoreCase) == 0) {
                                gradient.Secondary.SetColorInterpolation(ColorInterpolationMode.scRGBLinearInterpolation);
                            }
                        }
                        // focal is non-null only when count was above 7, so the count test repeats
                        // that condition. The radius is clamped to -1..1, so 1.5 gives 1 and -3
                        // gives -1.
                        if (focal != null && count > 7u) {
                            error = args.GetArgument(evaluator, 7u, out value) ?? value.ToNumber(evaluator, out number);
                            if (error != null) {
                                return evaluator.NullToUndefined(error);
                            }
                            if (number <= -1d) {
                                focal.FocalRadius = -1d;
                            } else if (number >= 1d) {
                                focal.FocalRadius = 1d;
                            } else {
                                focal.FocalRadius = number;
                            }
                        }
                        // cursorState is replaced only here, after every argument has passed its
                        // checks.
                        builder.cursorState = gradient;
                    }
                }
                // Unless a check above returned early, the last path of the last group is closed
                // if it has segments. The shape drawn so far then ends back at its start before
                // anything new is added.
                groups = node.GetChildSet().GetGroups();
                if (groups != null && groups.Count > 0) {
                    // Assumes every group holds at least one path. Groups built by SetOrigin,
                    // AddPoint and AddGradient always get one when they are created.
                    group = groups[groups.Count - 1];
                    last = group[group.Count - 1];
                    if (last.SegmentList.Count > 0) {
                        AppendSegmentStop(group, last);
                    }
                }
                return evaluator.PushNull();
            }
            /// <summary>
            /// Closes the last path the same way ParseLayerData does, then clears cursorState. Once
            /// source is also null, the next AddPoint or AddGradient acts as SetOrigin.
            /// </summary>
            private Expression2 ResetLayer(Evaluator2 evaluator, ref CallArgs args) {
                System.Collections.Generic.List<System.Collections.Generic.List<PathBuilder2>> groups;
                System.Collections.Generic.List<PathBuilder2> group;
                SequenceNode node;
                PathBuilder2 last;
                ActionBuilder builder = ActionBuilder.FromTarget(args.GetTarget());
                node = AsSource(args.GetTarget());
                if (node == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043408));
                }
                groups = node.GetChildSet().GetGroups();
                if (groups != null && groups.Count > 0) {
                    group = groups[groups.Count - 1];
                    last = group[group.Count - 1];
                    if (last.SegmentList.Count > 0) {
                        AppendSegmentStop(group, last);
                    }
                }
                builder.cursorState = null;
                return evaluator.PushNull();
            }
            /// <summary>
            /// Closes a shape. It walks back from path to the first of the contiguous paths before
            /// it that share its StyleMap First and Second. If the current point isn't already at
            /// that path's origin, it appends a line back to that origin. A path with neither style
            /// set is left open.
            /// </summary>
            private void AppendSegmentStop(System.Collections.Generic.List<PathBuilder2> group, PathBuilder2 path) {
                if (path.StyleMap.First == null && path.StyleMap.Second == null) {
                    return;
                }
                PathBuilder2 first = path;
                // The walk starts at the last index, so path is expected to be the group's last
                // element, which is what every caller passes. With styles [A, B, B] and path at
                // index 2, the walk stops at index 1 and closes to index 1's origin. If all three
                // share B, the walk reaches index 0.
                int i = group.Count - 1;
                while (i > 0) {
                    i--;
                    if (group[i].StyleMap.First != path.StyleMap.First || group[i].StyleMap.Second != path.StyleMap.Second) {
                        break;
                    }
                    first = group[i];
                }
                // When the current point already equals first.origin, the shape is treated as
                // closed and no line is added.
                if (first.origin != path.GetCurrentPoint()) {
                    PathBuilder2.LinePath line = new PathBuilder2.LinePath();
                    line.Target = first.origin;
                    path.SegmentList.Add(line);
                }
            }
            /// <summary>
            /// Moves the pen. It takes x and y, multiplies them by 20, and sets the origin of a
            /// path that has no segments yet. A path with segments is closed and a new group is
            /// started, so each move begins a new shape. Fewer than two arguments do nothing.
            /// </summary>
            private Expression2 SetOrigin(Evaluator2 evaluator, ref CallArgs args) {
                PathBuilder2 path;
                System.Collections.Generic.List<PathBuilder2> group;
                System.Collections.Generic.List<System.Collections.Generic.List<PathBuilder2>> groups;
                double x, y;
                Expression2 error;
                SequenceNode node = AsSource(args.GetTarget());
                if (node == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043454));
                }
                if (args.GetArgumentCount() < 2u) {
                    return evaluator.PushNull();
                }
                x = 0d;
                DiffSet diffs;
                Expression2 value;
                error = args.GetArgument(evaluator, 0u, out value) ?? value.ToNumber(evaluator, out x);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                // Scaled values outside the Int32 range, and NaN, fail the test and become 0, so
                // the (int) casts below always receive a value in range. 12.5 becomes 250, while
                // 2e8 becomes 4e9 and then 0.
                x *= 20d;
                if (!(x >= -2.147483648e+09) || !(x <= 2.147483647e+09)) {
                    x = 0d;
                }
                y = 0d;
                error = args.GetArgument(evaluator, 1u, out value) ?? value.ToNumber(evaluator, out y);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                y *= 20d;
                if (!(y >= -2.147483648e+09) || !(y <= 2.147483647e+09)) {
                    y = 0d;
                }
                path = null;
                diffs = node.GetChildSet();
                groups = diffs.GetGroups();
                // The groups list is created on demand. An empty but existing list is kept, and
                // the new group is added below because path is still null.
                if (groups == null || groups.Count <= 0) {
                    if (groups == null) {
                        diffs.SetGroups(groups = new System.Collections.Generic.List<System.Collections.Generic.List<PathBuilder2>>());
                    }
                } else {
                    group = groups[groups.Count - 1];
                    path = group[group.Count - 1];
                    // A path with segments is closed and left behind. An empty path is reused only
                    // when it is the sole member of its group, so repeated moves overwrite one
                    // origin instead of piling up empty paths.
                    if (path.SegmentList.Count > 0) {
                        AppendSegmentStop(group, path);
                        path = null;
                    } else if (group.Count > 1) {
                        path = null;
                    }
                }
                if (path == null) {
                    group = new System.Collections.Generic.List<PathBuilder2>();
                    groups.Add(group);
                    path = new PathBuilder2();
                    path.SegmentList = new System.Collections.Generic.List<PathBuilder2.PathSegment2>();
                    group.Add(path);
                }
                // The casts truncate toward zero, so 250.9 becomes 250.
                path.origin.First = (int)x;
                path.origin.Second = (int)y;
                return evaluator.PushNull();
            }
            /// <summary>
            /// Appends a straight line to (x, y) on the last path, scaled by 20 and clamped as in
            /// SetOrigin. The path is tagged with the builder's current source and cursorState.
            /// With neither of those set, the call acts as SetOrigin instead.
            /// </summary>
            private Expression2 AddPoint(Evaluator2 evaluator, ref CallArgs args) {
                PathBuilder2 path;
                System.Collections.Generic.List<System.Collections.Generic.List<PathBuilder2>> groups;
                ActionBuilder builder = ActionBuilder.FromTarget(args.GetTarget());
                double x, y;
                System.Collections.Generic.List<PathBuilder2> group;
                Expression2 error;
                PathBuilder2.LinePath line;
                SequenceNode node = AsSource(args.GetTarget());
                if (node == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043425));
                }
                // This test runs before the argument count check, so with neither set the call
                // behaves entirely like SetOrigin, including its own checks.
                if (builder.source == null && builder.cursorState == null) {
                    return SetOrigin(evaluator, ref args);
                }
                if (args.GetArgumentCount() < 2u) {
                    return evaluator.PushNull();
                }
                x = 0d;
                DiffSet diffs;
                Expression2 value;
                error = args.GetArgument(evaluator, 0u, out value) ?? value.ToNumber(evaluator, out x);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                x *= 20d;
                if (!(x >= -2.147483648e+09) || !(x <= 2.147483647e+09)) {
                    x = 0d;
                }
                y = 0d;
                error = args.GetArgument(evaluator, 1u, out value) ?? value.ToNumber(evaluator, out y);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                y *= 20d;
                if (!(y >= -2.147483648e+09) || !(y <= 2.147483647e+09)) {
                    y = 0d;
                }
                diffs = node.GetChildSet();
                groups = diffs.GetGroups();
                // With no groups yet, a new group and a path with a default origin are created so
                // that the line has a path to join.
                if (groups == null || groups.Count <= 0) {
                    if (groups == null) {
                        diffs.SetGroups(groups = new System.Collections.Generic.List<System.Collections.Generic.List<PathBuilder2>>());
                    }
                    group = new System.Collections.Generic.List<PathBuilder2>();
                    groups.Add(group);
                    path = new PathBuilder2();
                    path.SegmentList = new System.Collections.Generic.List<PathBuilder2.PathSegment2>();
                    group.Add(path);
                } else {
                    group = groups[groups.Count - 1];
                    path = group[group.Count - 1];
                    // A path that already has segments is kept only while its StyleMap still
                    // matches source, cursorState and a null Second. Otherwise a new path starts
                    // in the same group at the old path's current point, so the outline stays
                    // connected while the style changes.
                    if (path.SegmentList.Count > 0) {
                        if (path.StyleMap.Third != builder.source || path.StyleMap.First != builder.cursorState || path.StyleMap.Second != null) {
                            IntPair start = path.GetCurrentPoint();
                            path = new PathBuilder2();
                            path.origin = start;
                            path.SegmentList = new System.Collections.Generic.List<PathBuilder2.PathSegment2>();
                            group.Add(path);
                        }
                    }
                }
                // The style is written even on a reused path, so an empty path takes on the
                // current style whatever it held before.
                path.StyleMap.Third = builder.source;
                path.StyleMap.First = builder.cursorState;
                path.StyleMap.Second = null;
                line = new PathBuilder2.LinePath();
                line.Target.First = (int)x;
                line.Target.Second = (int)y;
                path.SegmentList.Add(line);
                return evaluator.PushNull();
            }
            /// <summary>
            /// Appends a CurvePath with one control point (arguments 0 and 1) and an end point
            /// (arguments 2 and 3). Each coordinate is multiplied by 20 and set to 0 when NaN or
            /// outside the Int32 range. Path selection and style tagging match AddPoint. With no
            /// source or fill set, the call acts as SetOrigin, which reads only the first two
            /// arguments.
            /// </summary>
            private Expression2 AddGradient(Evaluator2 evaluator, ref CallArgs args) {
                PathBuilder2 path;
                Expression2 error;
                System.Collections.Generic.List<System.Collections.Generic.List<PathBuilder2>> groups;
                ActionBuilder builder = ActionBuilder.FromTarget(args.GetTarget());
                double controlX, controlY, anchorX, anchorY;
                System.Collections.Generic.List<PathBuilder2> group;
                PathBuilder2.CurvePath curve;
                Expression2 value;
                SequenceNode node = AsSource(args.GetTarget());
                if (node == null) {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42044376));
                }
                if (builder.source == null && builder.cursorState == null) {
                    return SetOrigin(evaluator, ref args);
                }
                // Fewer than four arguments do nothing. This check comes after the SetOrigin
                // hand-off, which needs only two.
                if (args.GetArgumentCount() < 4u) {
                    return evaluator.PushNull();
                }
                controlX = 0d;
                error = args.GetArgument(evaluator, 0u, out value) ?? value.ToNumber(evaluator, out controlX);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                controlX *= 20d;
                if (!(controlX >= -2.147483648e+09) || !(controlX <= 2.147483647e+09)) {
                    controlX = 0d;
                }
                controlY = 0d;
                error = args.GetArgument(evaluator, 1u, out value) ?? value.ToNumber(evaluator, out controlY);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                controlY *= 20d;
                if (!(controlY >= -2.147483648e+09) || !(controlY <= 2.147483647e+09)) {
                    controlY = 0d;
                }
                anchorX = 0d;
                error = args.GetArgument(evaluator, 2u, out value) ?? value.ToNumber(evaluator, out anchorX);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                anchorX *= 20d;
                if (!(anchorX >= -2.147483648e+09) || !(anchorX <= 2.147483647e+09)) {
                    anchorX = 0d;
                }
                anchorY = 0d;
                error = args.GetArgument(evaluator, 3u, out value) ?? value.ToNumber(evaluator, out anchorY);
                if (error != null) {
                    return evaluator.NullToUndefined(error);
                }
                anchorY *= 20d;
                if (!(anchorY >= -2.147483648e+09) || !(anchorY <= 2.147483647e+09)) {
                    anchorY = 0d;
                }
                DiffSet diffs = node.GetChildSet();
                groups = diffs.GetGroups();
                if (groups == null || groups.Count <= 0) {
                    if (groups == null) {
                        diffs.SetGroups(groups = new System.Collections.Generic.List<System.Collections.Generic.List<PathBuilder2>>());
                    }
                    group = new System.Collections.Generic.List<PathBuilder2>();
                    groups.Add(group);
                    path = new PathBuilder2();
                    path.SegmentList = new System.Collections.Generic.List<PathBuilder2.PathSegment2>();
                    group.Add(path);
                } else {
                    group = groups[groups.Count - 1];
                    path = group[group.Count - 1];
                    // As in AddPoint, a style change on a path with segments starts a new path in
                    // the same group from the current point.
                    if (path.SegmentList.Count > 0) {
                        if (path.StyleMap.Third != builder.source || path.StyleMap.First != builder.cursorState || path.StyleMap.Second != null) {
                            IntPair start = path.GetCurrentPoint();
                            path = new PathBuilder2();
                            path.origin = start;
                            path.SegmentList = new System.Collections.Generic.List<PathBuilder2.PathSegment2>();
                            group.Add(path);
                        }
                    }
                }
                path.StyleMap.Third = builder.source;
                path.StyleMap.First = builder.cursorState;
                path.StyleMap.Second = null;
                curve = new PathBuilder2.CurvePath();
                curve.Control.First = (int)controlX;
                curve.Control.Second = (int)controlY;
                curve.Target.First = (int)anchorX;
                curve.Target.Second = (int)anchorY;
                path.SegmentList.Add(curve);
                return evaluator.PushNull();
            }
            internal sealed partial class OffsetCallback {
                /// <summary>
                /// ApplyOffset multiplies OffsetX and OffsetY by 20 and writes them as the width
                /// and height of the bounds it reads from the target group.
                /// </summary>
                public double OffsetX;
                public double OffsetY;
                /// <summary>
                /// TargetLayer and TargetOwner are handed unchanged to ApplyGroup.
                /// </summary>
                public Evaluator2 TargetLayer;
                public ObjectRecord TargetOwner;
                public OffsetCallback() {
                }
                /// <summary>
                /// Acts only on group nodes; any other target kind returns without calling
                /// ApplyGroup. The bounds are written before ApplyGroup runs.
                /// </summary>
                internal void ApplyOffset(DiffSet.TargetedNode target) {
                    DiffSet.GroupNode group = target as DiffSet.GroupNode;
                    if (group == null) {
                        return;
                    }
                    Rectangle2 bounds = group.GroupBinding.GetRawBounds();
                    bounds.Width = 20d * OffsetX;
                    bounds.Height = 20d * OffsetY;
                    TargetNode.GetChildSet().ApplyGroup(TargetLayer, TargetNode, TargetOwner);
                }
            }
            internal sealed partial class NotifyCallback {
                /// <summary>
                /// NotifyTarget and NotifyOwner are handed unchanged to ApplyGroup.
                /// </summary>
                public Evaluator2 NotifyTarget;
                public ObjectRecord NotifyOwner;
                public NotifyCallback() {
                }
                /// <summary>
                /// Ignores target and re-applies NotifyNode's child set with the stored evaluator
                /// and owner.
                /// </summary>
                internal void ApplyNotify(DiffSet.TargetedNode target) {
                    NotifyNode.GetChildSet().ApplyGroup(NotifyTarget, NotifyNode, NotifyOwner);
                }
            }
            internal sealed partial class FieldCallback {
                /// <summary>
                /// When SourceField is set, SourceValue is overwritten on every ApplyField call.
                /// When SourceField is null, SourceValue keeps whatever was assigned to it.
                /// </summary>
                public ScriptObject SourceField;
                public Expression2 SourceValue;
                public Evaluator2 FieldTarget;
                public ObjectRecord FieldOwner;
                public FieldCallback() {
                }
                /// <summary>
                /// Resolves SourceField against the target node's context before re-applying the
                /// group, so SourceValue is already updated by the time ApplyGroup runs.
                /// </summary>
                internal void ApplyField(DiffSet.TargetedNode target) {
                    if (SourceField != null) {
                        SourceValue = SourceField.ResolveIdentifier(FieldTarget, target.GetNode().GetContext());
                    }
                    FieldNode.GetChildSet().ApplyGroup(FieldTarget, FieldNode, FieldOwner);
                }
            }
        }
    }
    /// <summary>
    /// An exception that can carry a script value alongside its message.
    /// </summary>
    internal sealed class ScriptException : System.Exception {
        /// <summary>
        /// The new modifier hides Exception.Source, which is a string. Code holding this object as
        /// System.Exception sees the base string property, not this field.
        /// </summary>
        public new readonly Expression2 Source;
        /// <summary>
        /// This overload leaves Source null.
        /// </summary>
        public ScriptException(string message) : base(message) {
        }
        public ScriptException(string message, Expression2 source) : base(message) {
            Source = source;
        }
    }
    internal class DelegateNode : ScriptObject {
        protected DelegateNode(Realm realm, ScriptObject parent, FunctionObject function) : base(realm, parent, function) {
        }
        public DelegateNode(ConversionContext context) : base(context.CreateContext(), context.financeOps, context.indexFunction) {
        }
        /// <summary>
        /// Create always returns a FallbackNode.
        /// </summary>
        public static DelegateNode Create(Realm realm, FunctionObject function, ScriptObject parent) {
            return new DelegateNode.FallbackNode(realm, function, parent);
        }
        internal sealed class FallbackNode : DelegateNode {
            /// <summary>
            /// Passes parent through and null as the function to the base. It then installs one
            /// non-enumerable, non-deletable, read-only method with a declared arity of 2, backed
            /// by Fallback.
            /// </summary>
            public FallbackNode(Realm realm, FunctionObject function, ScriptObject parent) : base(realm, parent, null) {
                AddMember(ManifestStrings.ResolveString(-42057000), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(Fallback), 2), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag);
            }
            /// <summary>
            /// Ignores its arguments and returns null.
            /// </summary>
            private Expression2 Fallback(Evaluator2 evaluator, ref CallArgs args) {
                return evaluator.PushNull();
            }
        }
    }
    internal abstract partial class FunctionObject : ScriptObject {
        /// <summary>
        /// Subclasses supply the arity and two entry points. Invoke is reached through the Invoke
        /// overloads below, and Resolve through Evaluate.
        /// </summary>
        public abstract int RequiredArgumentCount();
        public abstract Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args);
        public abstract Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args);
        private FunctionObject(bool flag) : base(flag) {
        }
        /// <summary>
        /// Installs the arity member and a prototype member set to undefined, both non-enumerable
        /// and non-deletable. The arity key is the same one ParseLayerData reads as an array's
        /// size.
        /// </summary>
        protected FunctionObject(Realm realm, ScriptObject parent, FunctionObject function, int argumentCount) : base(realm, parent, function) {
            AddMember(ManifestStrings.ResolveString(-42049091), argumentCount >= 0 && argumentCount < CachedKeys.Length ? CachedKeys[argumentCount] : new IntegerValue(argumentCount), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag);
            AddMember(ManifestStrings.ResolveString(-42047657), Undefined.Instance, ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete);
        }
        /// <summary>
        /// Unlike the realm constructor, this builds a real prototype object whose non-enumerable
        /// back-reference member points at this function. The prototype member is only
        /// non-deletable, so it stays enumerable and writable.
        /// </summary>
        protected FunctionObject(ConversionContext context, int argumentCount) : base(context) {
            AddMember(ManifestStrings.ResolveString(-42049091), argumentCount >= 0 && argumentCount < CachedKeys.Length ? CachedKeys[argumentCount] : new IntegerValue(argumentCount), ScriptObject.PropertyFlags.DontEnum | ScriptObject.PropertyFlags.DontDelete | ScriptObject.PropertyFlags.ReadOnlyFlag);
            ScriptObject prototype = new ScriptObject(context);
            prototype.AddMember(ManifestStrings.ResolveString(-42047577), this, ScriptObject.PropertyFlags.DontEnum);
            AddMember(ManifestStrings.ResolveString(-42047657), prototype, ScriptObject.PropertyFlags.DontDelete);
        }
        /// <summary>
        /// Shared values for arities 0 to 3. An argumentCount of 2 reuses index 2, while 5
        /// allocates a new IntegerValue.
        /// </summary>
        private static readonly IntegerValue[] CachedKeys = new IntegerValue[]{IntegerValue.Zero, new IntegerValue(1), new IntegerValue(2), new IntegerValue(3)};
        /// <summary>
        /// Create always returns an ElementAccessFunction.
        /// </summary>
        public static FunctionObject Create(Realm realm, ScriptObject parent) {
            return new FunctionObject.ElementAccessFunction(realm, parent);
        }
        public override string GetTypeName() {
            return ManifestStrings.ResolveString(-42041916);
        }
        /// <summary>
        /// Pops a count from the evaluator's stack and discards that many further values. The count
        /// must be a whole number from 0 to 4294967295. Returns null on success, or the first error
        /// met.
        /// </summary>
        public static Expression2 SkipItems(Evaluator2 evaluator) {
            double count;
            Expression2 error = evaluator.PopDouble(out count);
            if (error != null) {
                return error;
            }
            uint total;
            // NaN fails both bound tests. Within range, the truncated value must equal the
            // original, so 3.0 passes as 3 while 3.5 and -1 fail before anything is discarded.
            if (!(count >= 0d) || !(count <= 4.294967295e+09) || (total = (uint)System.Math.Truncate(count)) != count) {
                return evaluator.CreateBraceError(false, ManifestStrings.ResolveString(-42049331));
            }
            for (uint i = 0u; i < total; i++) {
                error = evaluator.DiscardValue();
                // IsNullValue decides whether a discard result counts as an error. The loop stops
                // at the first one and leaves any remaining items on the stack.
                if (!evaluator.IsNullValue(error)) {
                    return error;
                }
            }
            return null;
        }
        /// <summary>
        /// Pops a count, then that many values, into an ArgumentList in pop order, so the first
        /// value popped becomes index 0. The count is validated as in SkipItems. On any error,
        /// arguments is null and the error is returned, possibly after some values were already
        /// popped.
        /// </summary>
        protected Expression2 ReadArguments(Evaluator2 evaluator, out ArgumentList arguments) {
            Expression2 error;
            uint total, inline, i;
            double count;
            error = evaluator.PopDouble(out count);
            if (error != null) {
                arguments = null;
                return error;
            }
            if (!(count >= 0d) || !(count <= 4.294967295e+09) || (total = (uint)System.Math.Truncate(count)) != count) {
                arguments = null;
                return evaluator.CreateBraceError(false, ManifestStrings.ResolveString(-42049331));
            }
            // inline is capped at 2147483647 so the (int) casts for the array stay non-negative.
            // Any values beyond that spill into an ArrayObject2. A total of 3 gives a 3-item array
            // and no spill.
            inline = System.Math.Min(total, 2147483647u);
            Expression2[] items = new Expression2[(int)inline];
            for (i = 0u; i < inline; i++) {
                error = evaluator.PopValue(out items[(int)i]);
                if (error != null) {
                    arguments = null;
                    return error;
                }
            }
            if (inline >= total) {
                arguments = new ArgumentList(items, 0u);
                return null;
            }
            ArrayObject2 rest = new ArrayObject2(evaluator.GetEnvironment());
            uint position;
            System.Globalization.NumberFormatInfo format = System.Globalization.NumberFormatInfo.InvariantInfo;
            // Spilled values are stored under their absolute index as invariant-culture string
            // keys, starting at inline. Length is set to total so the combined list reports the
            // full count.
            for (position = inline; position < total; position++) {
                Expression2 item;
                error = evaluator.PopValue(out item);
                if (error != null) {
                    arguments = null;
                    return error;
                }
                rest.DefineValue(position.ToString(format), item);
            }
            rest.Length = total;
            arguments = new ArgumentList(items, rest, 0u);
            return null;
        }
        /// <summary>
        /// Builds a binding with a null first part and the current-or-environment scope, then reads
        /// the arguments from the stack through the ref overload.
        /// </summary>
        public Expression2 Invoke(Evaluator2 evaluator) {
            ArgumentBinding binding = new ArgumentBinding(null, evaluator.GetCurrentOrEnvironment());
            return Invoke(evaluator, ref binding);
        }
        /// <summary>
        /// Reads the arguments from the stack and calls the abstract Invoke. Evaluate does the same
        /// reading but calls Resolve.
        /// </summary>
        public virtual Expression2 Invoke(Evaluator2 evaluator, ref ArgumentBinding binding) {
            ArgumentList arguments;
            Expression2 error = ReadArguments(evaluator, out arguments);
            if (error != null) {
                return error;
            }
            CallArgs args = new CallArgs(ref binding, arguments);
            return Invoke(evaluator, ref args);
        }
        public virtual Expression2 Evaluate(Evaluator2 evaluator, ref ArgumentBinding binding) {
            ArgumentList arguments;
            Expression2 error = ReadArguments(evaluator, out arguments);
            if (error != null) {
                return error;
            }
            CallArgs args = new CallArgs(ref binding, arguments);
            return Resolve(evaluator, ref args);
        }
        /// <summary>
        /// Takes already built arguments, so nothing is popped from the stack.
        /// </summary>
        public Expression2 Invoke(Evaluator2 evaluator, ArgumentList arguments) {
            CallArgs args = new CallArgs(new ArgumentBinding(null, evaluator.GetCurrentOrEnvironment()), arguments);
            return Invoke(evaluator, ref args);
        }
        /// <summary>
        /// A candidate that isn't a script object is simply not an instance: the result is false
        /// and no error is returned.
        /// </summary>
        public Expression2 HasInstance(Evaluator2 evaluator, Expression2 candidate, out bool result) {
            ScriptObject obj = candidate as ScriptObject;
            if (obj == null) {
                result = false;
                return null;
            }
            return HasInstance(evaluator, obj, out result);
        }
        /// <summary>
        /// Reads this function's prototype member, which must be an object or an error is returned,
        /// then walks obj's Parent chain. A link matches if it is the prototype itself or if its
        /// Elements array contains the prototype. For obj → A → B with B equal to the prototype,
        /// the match comes on the second step.
        /// </summary>
        public Expression2 HasInstance(Evaluator2 evaluator, ScriptObject obj, out bool result) {
            int i;
            ScriptObject prototype;
            FunctionObject[] elements;
            Expression2 error, value;
            ScriptObject holder;
            error = GetValue(evaluator, this, ManifestStrings.ResolveString(-42047657), out value, out holder);
            if (error != null) {
                result = false;
                return error;
            }
            prototype = value as ScriptObject;
            if (prototype == null) {
                result = false;
                return evaluator.CreateQuotedError(false, ManifestStrings.ResolveString(-42041897));
            }
            // obj is reassigned before the first comparison, so obj itself is never tested; an
            // object that is the prototype does not count as its own instance.
            while ((obj = obj.Parent) != null) {
                if (obj == prototype) {
                    result = true;
                    return null;
                }
                elements = obj.Elements;
                if (elements != null) {
                    for (i = 0; i < elements.Length; i++) {
                        if (elements[i] == prototype) {
                            result = true;
                            return null;
                        }
                    }
                }
            }
            result = false;
            return null;
        }
        internal abstract partial class BoundFunction : FunctionObject {
            protected TileWrapper Scope;
            protected NameScope Function;
            protected System.Collections.Generic.List<Operation> Items;
            protected uint Flags;
            public abstract ushort GetCode();
        }
    }
}
