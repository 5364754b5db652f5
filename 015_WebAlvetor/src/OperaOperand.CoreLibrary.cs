/*
 * Implements the script-callable methods of a display object: jumping to frames, adding and
 * removing child layers at script depths, mapping points and bounds between coordinate spaces, hit
 * testing, masking, and setting the line and fill styles used for drawing. Each method first
 * resolves its receiver through GetCounter or SpinnerValue.FromObject, and raises an error built
 * from one shared string and one per-method string when that lookup yields null. Missing or
 * unusable arguments mostly produce undefined rather than an error. An error from evaluating or
 * converting an argument is passed back with Rethrow as soon as it appears, often through ??
 * chains that stop at the first non-null result. Script depths are stored shifted by 16384,
 * several methods scale script coordinates by 20, and the stroke and fill styles live on the
 * SpinnerValue's binding and host fields, which ClearStyle resets.
 */
#nullable enable
using System;
using System.Collections.Generic;

internal abstract partial class ScriptValue : ExpressionBase {
    internal partial class SpinnerValue : ScriptValue.JsObject {
        internal sealed partial class SpinnerMembers : ScriptValue.SpinnerValue {
            /// <summary>
            /// Resolves the receiver and hands off to ApplyRelativeDelta with play set to true, so
            /// the object is switched to playing when the frame argument is handled.
            /// </summary>
            private ScriptValue ApplyNextRelative(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518662));
                }

                return ApplyRelativeDelta(context, host, ref args, true);
            }

            /// <summary>
            /// Same as ApplyNextRelative except that it passes play as false, so the object is
            /// switched to stopped when the frame argument is handled.
            /// </summary>
            private ScriptValue ApplyPreviousRelative(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518672));
                }

                return ApplyRelativeDelta(context, host, ref args, false);
            }

            /// <summary>
            /// Reads one frame argument, which is either a constant number or a string that is a
            /// number or a label, sets the playing state and jumps to that frame.
            /// </summary>
            private ScriptValue ApplyRelativeDelta(ExecutionContext context, HostObject host,
                                     ref CallArguments args, bool play) {
                // With no argument nothing changes: the playing state is left as it was and
                // undefined is returned.
                if (args.GetArgCount() <= 0) {
                    return context.Undefined();
                }

                ScriptValue.ConstantBase constant;
                var error = args.Invoke(context, 0, out ScriptValue value);
                if (error != null) {
                    return context.Rethrow(error);
                }

                // Constants take the numeric path; every other value is converted to a string and
                // handled as a number or a label.
                constant = value as ScriptValue.ConstantBase;
                int frame;
                if (constant != null) {
                    // SetPlaying runs before the int check. A constant that is not a 32-bit
                    // integer therefore still changes the playing state, and then returns
                    // undefined without jumping.
                    host.SetPlaying(play);

                    if (!constant.TryGetInt32(out frame)) {
                        return context.Undefined();
                    }
                } else {
                    // Converting to a string can fail, so the error check comes before the host is
                    // touched. On that path the playing state is left unchanged.
                    error = value.GetString(context, out string label);
                    if (error != null) {
                        return context.Rethrow(error);
                    }

                    host.SetPlaying(play);

                    // A numeric string such as "7" is parsed directly. Any other string is looked
                    // up in the Labels of the host's source context. If neither works, undefined
                    // is returned, but the playing state has already been set.
                    if (!ExecutionContext.TryParseInt(label, out frame) &&
                        !host.GetSource().GetContext().Labels.TryGetValue(label, out frame)) {
                        return context.Undefined();
                    }
                }

                // The resolved frame is passed minus one. Frame 1 becomes GotoFrame(0), and a
                // label mapped to 12 becomes GotoFrame(11).
                host.GotoFrame(frame - 1);
                return context.Undefined();
            }

            /// <summary>
            /// Returns the frame count of the host's movie, read through
            /// GetMovie().GetFrameCount().
            /// </summary>
            private ScriptValue GetNodeWidth(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990516922));
                }

                return context.Return(host.GetMovie().GetFrameCount());
            }

            /// <summary>
            /// Returns the same value as GetNodeWidth, the frame count of the host's movie.
            /// </summary>
            private ScriptValue GetNodeHeight(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990516950));
                }

                return context.Return(host.GetMovie().GetFrameCount());
            }

            /// <summary>
            /// Reports the highest depth in the host's display list, translated back by the 16384
            /// shift that the layer-creating methods add.
            /// </summary>
            private ScriptValue GetBoundsExtent(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518690));
                }

                int depth = host.GetDisplayList().GetHighestDepth();

                // A highest depth of 16384 or less gives null. Otherwise the shift is removed, so
                // 16390 returns 6.
                if (depth <= 16384) {
                    return context.Null();
                }

                return context.Return(depth - 16384);
            }

            /// <summary>
            /// Places a new child built from a named symbol. The arguments are symbol name,
            /// instance name, depth and an optional fourth object; with fewer than three arguments
            /// it returns undefined.
            /// </summary>
            private ScriptValue CreateLayerFromTag(ExecutionContext context, ref CallArguments args) {
                // The state object carries the context, host, target item, optional source object
                // and ResultValue, and its Apply method is handed to AddChild.
                LayerBuildState state = new LayerBuildState();
                state.Context = context;
                state.Host = GetCounter(args.GetObject());

                if (state.Host == null) {
                    return state.Context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518724));
                }

                uint count = args.GetArgCount();

                if (count < 3) {
                    return state.Context.Undefined();
                }

                Layers.Layer layer;
                string symbolName = null;
                string name = null;
                // The ?? chain evaluates argument 0, converts it to a string, evaluates argument
                // 1, converts it, and evaluates argument 2, stopping at the first error.
                // Afterwards value holds argument 2.
                state.ResultValue = args.Invoke(state.Context, 0, out ScriptValue value) ??
                    value.GetString(state.Context, out symbolName) ??
                    args.Invoke(state.Context, 1, out value) ??
                    value.GetString(state.Context, out name) ??
                    args.Invoke(state.Context, 2, out value);
                if (state.ResultValue != null) {
                    return state.Context.Rethrow(state.ResultValue);
                }

                // GetFlagAndIndex is used only for its index part, which becomes the depth; the
                // flag is discarded.
                state.ResultValue = value.GetFlagAndIndex(state.Context, out _, out int depth);
                if (state.ResultValue != null) {
                    return state.Context.Rethrow(state.ResultValue);
                }

                state.SourceObject = null;
                if (count > 3) {
                    state.ResultValue = args.Invoke(state.Context, 3, out value);
                    if (state.ResultValue != null) {
                        return state.Context.Rethrow(state.ResultValue);
                    }

                    // A fourth argument that is not a script object leaves SourceObject null
                    // instead of raising an error.
                    state.SourceObject = value as ScriptValue.JsObject;
                }

                // The symbol is looked up in the movie of the context's current target, not the
                // host's movie. Only GeometryHitTester symbols are accepted; anything else returns
                // undefined.
                var symbol = state.Context.GetTarget().GetMovie().FindSymbol(symbolName) as GeometryHitTester;
                if (symbol == null) {
                    return state.Context.Undefined();
                }

                state.Target = new LayerItem();
                // The script depth is shifted by 16384 before it is stored, so depth 0 is stored
                // as 16384. GetBoundsExtent and ReleaseLayer work with this same shift.
                state.Target.Depth = depth + 16384;
                state.Target.Flags.SetDepthFlag(true);

                // The name and its flag are set only for a non-empty name, so an empty string
                // leaves the item unnamed.
                if (name != string.Empty) {
                    state.Target.Flags.SetNameFlag(true);
                    state.Target.Name = name;
                }

                // IsFixed is one of the conditions ReleaseLayer checks before it will remove an
                // item.
                state.Target.IsFixed = true;
                state.Target.Painter = symbol;

                layer = ImageSource.AddChild(state.Context, state.Host, state.Target, state.Apply);
                // ResultValue is checked again after AddChild, and any non-null value found there
                // is rethrown before the returned layer is used.
                if (state.ResultValue != null) {
                    return state.Context.Rethrow(state.ResultValue);
                }

                if (layer == null) {
                    return state.Context.Undefined();
                }

                // On success the caller receives the script object of the new layer's host node.
                return state.Context.Return(layer.GetHost().GetScriptObject());
            }

            /// <summary>
            /// Places a new empty child layer backed by a fresh NullOperator painter. The arguments
            /// are name and depth; with fewer than two it returns undefined.
            /// </summary>
            private ScriptValue CreateGradientLayer(ExecutionContext context, ref CallArguments args) {
                ActionBinding action = new ActionBinding();
                action.Context = context;
                action.Host = GetCounter(args.GetObject());

                if (action.Host == null) {
                    return action.Context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518742));
                }

                if (args.GetArgCount() < 2) {
                    return action.Context.Undefined();
                }

                NullOperator painter;
                string name = null;
                Layers.Layer layer;
                // Evaluates argument 0 as the name and then argument 1, whose index part becomes
                // the depth, stopping at the first error.
                var error = args.Invoke(action.Context, 0, out ScriptValue value) ??
                    value.GetString(action.Context, out name) ??
                    args.Invoke(action.Context, 1, out value);
                if (error != null) {
                    return action.Context.Rethrow(error);
                }

                error = value.GetFlagAndIndex(action.Context, out _, out int depth);
                if (error != null) {
                    return action.Context.Rethrow(error);
                }

                // The painter gets CharacterId 65535 and a new context whose node list, one-entry
                // offsets array and ordinal label dictionary start empty but non-null.
                painter = new NullOperator();
                painter.CharacterId = 65535;
                painter.Context = default;
                painter.Context.Nodes = new List<Node3>();
                painter.Context.Offsets = new int[1];
                painter.Context.Labels = new Dictionary<string, int>(StringComparer.Ordinal);
                // The painter's Options are set to the host's movie, so the new layer belongs to
                // the same movie as its parent.
                painter.Options = action.Host.GetMovie();

                action.Target = new LayerItem();
                // The same 16384 depth shift and name rule as CreateLayerFromTag apply here.
                action.Target.Depth = depth + 16384;
                action.Target.Flags.SetDepthFlag(true);

                if (name != string.Empty) {
                    action.Target.Flags.SetNameFlag(true);
                    action.Target.Name = name;
                }

                action.Target.IsFixed = true;
                action.Target.Painter = painter;

                // A null result from AddChild returns undefined; otherwise the new layer host's
                // script object is returned.
                layer = ImageSource.AddChild(action.Context, action.Host, action.Target, action.Apply);
                if (layer == null) {
                    return action.Context.Undefined();
                }

                return action.Context.Return(layer.GetHost().GetScriptObject());
            }

            /// <summary>
            /// Duplicates the host into the context root at a given depth and name, then copies the
            /// members of an optional third-argument object onto the new clip.
            /// </summary>
            private ScriptValue CreateClipLayer(ExecutionContext context, ref CallArguments args) {
                ScriptValue error;
                ScriptValue.JsObject initObject;
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518761));
                }

                uint count = args.GetArgCount();

                if (count < 2) {
                    return context.Undefined();
                }

                DrawableBase item;
                Layers.PlacedLayer placed;
                ScriptValue.JsObject clip;
                string name = null;
                error = args.Invoke(context, 0, out ScriptValue value) ??
                    value.GetString(context, out name) ??
                    args.Invoke(context, 1, out value);
                if (error != null) {
                    return context.Rethrow(error);
                }

                // The depth index from argument 1 is passed to DuplicateAt unchanged, without the
                // 16384 shift used by the layer-creating methods.
                error = value.GetFlagAndIndex(context, out _, out int depth);
                if (error != null) {
                    return context.Rethrow(error);
                }

                initObject = null;
                if (count > 2) {
                    error = args.Invoke(context, 2, out value);
                    if (error != null) {
                        return context.Rethrow(error);
                    }

                    // A third argument that is not a script object is ignored and no members are
                    // copied.
                    initObject = value as ScriptValue.JsObject;
                }

                // DuplicateAt receives the context's root as the destination. A null result means
                // nothing was placed, and undefined is returned.
                item = host.DuplicateAt(context, context.GetRoot(), depth, name);
                if (item == null) {
                    return context.Undefined();
                }

                // Only a PlacedLayer painter exposes a host node to return. For any other painter
                // the call returns undefined, even though the duplicate has been created.
                placed = item.Painter as Layers.PlacedLayer;
                if (placed == null) {
                    return context.Undefined();
                }

                clip = placed.HostNode.GetScriptObject();
                if (initObject != null) {
                    // The init object is applied to the new clip through ResolveMember. An error
                    // here is rethrown after the duplicate is already in place.
                    error = initObject.ResolveMember(context, clip);
                    if (error != null) {
                        return context.Rethrow(error);
                    }
                }

                return context.Return(clip);
            }

            /// <summary>
            /// Removes the host from its parent's display list, but only for fixed items in the
            /// dynamic depth range.
            /// </summary>
            private ScriptValue ReleaseLayer(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518274));
                }

                // A host with no parent is left alone.
                if (host.GetParent() == null) {
                    return context.Undefined();
                }

                DrawableBase item = host.GetItem();
                // Items that were not placed with IsFixed set, or hosts with no item, are ignored.
                if (item == null || !item.IsFixed) {
                    return context.Undefined();
                }

                int depth = item.Depth;

                // The depth must lie strictly between 16384 and 1064960. Script depth 5, stored as
                // 16389, passes; items at 16384 or below, or at 1064960 or above, stay.
                if (depth <= 16384 || depth >= 1064960) {
                    return context.Undefined();
                }

                // The item is removed from the parent's list, with the parent passed as owner.
                host.GetParent().GetDisplayList().RemoveItem(context, host.GetParent(), item);
                return context.Undefined();
            }

            /// <summary>
            /// Turns off the host's enabled state through SetEnabled(false). No arguments are read.
            /// </summary>
            private ScriptValue DisableLayerHitTest(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518296));
                }

                host.SetEnabled(false);
                return context.Undefined();
            }

            /// <summary>
            /// Places a new text-painter layer. The arguments are name, depth, optional x and y
            /// position, and two optional offsets; with fewer than two it returns undefined.
            /// </summary>
            private ScriptValue CreateShadowLayer(ExecutionContext context, ref CallArguments args) {
                // The binding carries context, host, target item and the XOffset and YOffset
                // values, and its Apply method is passed to AddChild.
                OffsetBinding offset = new OffsetBinding();
                offset.Context = context;
                offset.Host = GetCounter(args.GetObject());

                if (offset.Host == null) {
                    return offset.Context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518312));
                }

                ScriptValue error;
                uint count = args.GetArgCount();

                if (count < 2) {
                    return offset.Context.Undefined();
                }

                TextPainter painter;
                string name = null;
                error = args.Invoke(offset.Context, 0, out ScriptValue value) ??
                    value.GetString(offset.Context, out name) ??
                    args.Invoke(offset.Context, 1, out value);
                if (error != null) {
                    return offset.Context.Rethrow(error);
                }

                double x, y;
                Layers.ColorLayer layer;
                error = value.GetFlagAndIndex(offset.Context, out _, out int depth);
                if (error != null) {
                    return offset.Context.Rethrow(error);
                }

                // Each optional numeric argument defaults to 0 both when absent and when it equals
                // ValueConstants.Instance. Only other values are converted with GetNumber.
                x = 0;
                if (count > 2) {
                    error = args.Invoke(offset.Context, 2, out value);
                    if (error != null) {
                        return offset.Context.Rethrow(error);
                    }

                    if (value != ValueConstants.Instance) {
                        error = value.GetNumber(offset.Context, out x);
                        if (error != null) {
                            return offset.Context.Rethrow(error);
                        }
                    }
                }

                y = 0;
                if (count > 3) {
                    error = args.Invoke(offset.Context, 3, out value);
                    if (error != null) {
                        return offset.Context.Rethrow(error);
                    }

                    if (value != ValueConstants.Instance) {
                        error = value.GetNumber(offset.Context, out y);
                        if (error != null) {
                            return offset.Context.Rethrow(error);
                        }
                    }
                }

                // The two offsets are written straight into the binding's fields by GetNumber's
                // out parameter, so Apply sees them.
                offset.XOffset = 0;
                if (count > 4) {
                    error = args.Invoke(offset.Context, 4, out value);
                    if (error != null) {
                        return offset.Context.Rethrow(error);
                    }

                    if (value != ValueConstants.Instance) {
                        error = value.GetNumber(offset.Context, out offset.XOffset);
                        if (error != null) {
                            return offset.Context.Rethrow(error);
                        }
                    }
                }

                offset.YOffset = 0;
                if (count > 5) {
                    error = args.Invoke(offset.Context, 5, out value);
                    if (error != null) {
                        return offset.Context.Rethrow(error);
                    }

                    if (value != ValueConstants.Instance) {
                        error = value.GetNumber(offset.Context, out offset.YOffset);
                        if (error != null) {
                            return offset.Context.Rethrow(error);
                        }
                    }
                }

                // The painter gets fixed settings: CharacterId 65535, FontSize 240, black text,
                // and the host's movie.
                painter = new TextPainter();
                painter.CharacterId = 65535;
                painter.FontSize = 240;
                painter.TextColor = ColorValue2.Black();
                painter.Movie = offset.Host.GetMovie();

                offset.Target = new LayerItem();
                offset.Target.Depth = depth + 16384;
                offset.Target.Flags.SetDepthFlag(true);

                if (name != string.Empty) {
                    offset.Target.Flags.SetNameFlag(true);
                    offset.Target.Name = name;
                }

                offset.Target.IsFixed = true;
                offset.Target.Painter = painter;

                // The position becomes a Clip matrix only when x or y is non-zero, with the
                // translation scaled by 20. For example, x=3 and y=-1.5 give (60, -30), while (0,
                // 0) leaves the clip flag off.
                if (x != 0 || y != 0) {
                    offset.Target.Flags.SetClipFlag(true);
                    offset.Target.Clip = new Matrix2(1, 0, 0, 1, 20 * x, 20 * y);
                }

                // The result of AddChild must be a ColorLayer. A null result or any other layer
                // type returns undefined.
                layer = ImageSource.AddChild(offset.Context, offset.Host, offset.Target, offset.Apply) as Layers.ColorLayer;
                if (layer == null) {
                    return offset.Context.Undefined();
                }

                return offset.Context.Return(layer.GetHost().GetScriptObject());
            }

            /// <summary>
            /// Rewrites a point object's two coordinate members in place, mapping them from outer
            /// coordinates into the host's local space. It builds the product of every Clip from
            /// the host up to the root, inverts it, and transforms the point.
            /// </summary>
            private ScriptValue TransformBounds(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518342));
                }

                if (args.GetArgCount() <= 0) {
                    return context.Undefined();
                }

                ScriptValue.JsObject point;
                var error = args.Invoke(context, 0, out ScriptValue value);
                if (error != null) {
                    return context.Rethrow(error);
                }

                // A first argument that is not a script object returns undefined without an error.
                point = value as ScriptValue.JsObject;
                if (point == null) {
                    return context.Undefined();
                }

                Matrix2 matrix;
                matrix = null;
                double x = 0;
                double y = 0;
                // Both members are read and converted to numbers before anything is changed, and
                // the first error stops the chain.
                error = point.FindValue(context, point, StringTable.Get(1990520510), out value, out ScriptValue.JsObject owner) ??
                    value.GetNumber(context, out x) ??
                    point.FindValue(context, point, StringTable.Get(1990520518), out value, out owner) ??
                    value.GetNumber(context, out y);
                if (error != null) {
                    return context.Rethrow(error);
                }

                // The do-while visits the host itself and then each ancestor. Objects with no
                // item, or with an item that has no Clip, add nothing.
                DisplayObject current = host;
                do {
                    DrawableBase item = current.GetItem();
                    if (item != null && item.Clip != null) {
                        if (matrix != null) {
                            // Each further Clip is combined with the product built so far by
                            // passing both to the Matrix2 constructor.
                            matrix = new Matrix2(item.Clip, matrix);
                        } else {
                            // The first Clip found starts the product: a Matrix2 Clip is cloned,
                            // and any other Clip type is converted with ToMatrix.
                            matrix = item.Clip as Matrix2;
                            matrix = matrix == null ?
                                item.Clip.ToMatrix() : matrix.Clone();
                        }
                    }

                    current = current.GetParent();
                } while (current != null);

                // If there is no Clip anywhere in the chain, it returns undefined and the point is
                // unchanged.
                if (matrix == null) {
                    return context.Undefined();
                }

                // Invert changes the matrix in place; the inverted matrix then maps the point, and
                // the results are written back as DoubleValue members.
                matrix.Invert();
                matrix.Transform(x, y, out x, out y);
                error = point.AssignValue(context, StringTable.Get(1990520510), new DoubleValue(x)) ??
                    point.AssignValue(context, StringTable.Get(1990520518), new DoubleValue(y));
                if (error != null) {
                    return context.Rethrow(error);
                }

                return context.Undefined();
            }

            /// <summary>
            /// Works in the opposite direction to TransformBounds: it applies each Clip from the
            /// host out to the root to the point's two members and writes the results back.
            /// </summary>
            private ScriptValue TransformPoints(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518354));
                }

                if (args.GetArgCount() <= 0) {
                    return context.Undefined();
                }

                ScriptValue.JsObject point;
                var error = args.Invoke(context, 0, out ScriptValue value);
                if (error != null) {
                    return context.Rethrow(error);
                }

                point = value as ScriptValue.JsObject;
                if (point == null) {
                    return context.Undefined();
                }

                double x = 0;
                double y = 0;
                error = point.FindValue(context, point, StringTable.Get(1990520510), out value, out ScriptValue.JsObject owner) ??
                    value.GetNumber(context, out x) ??
                    point.FindValue(context, point, StringTable.Get(1990520518), out value, out owner) ??
                    value.GetNumber(context, out y);
                if (error != null) {
                    return context.Rethrow(error);
                }

                DisplayObject current;
                current = host;
                do {
                    DrawableBase item = current.GetItem();
                    if (item != null && item.Clip != null) {
                        // Each TransformPoint call feeds the next, so the host's own Clip is
                        // applied first and the outermost ancestor's last. No product is built and
                        // nothing is inverted.
                        item.Clip.TransformPoint(x, y, out x, out y);
                    }

                    current = current.GetParent();
                } while (current != null);

                error = point.AssignValue(context, StringTable.Get(1990520510), new DoubleValue(x)) ??
                    point.AssignValue(context, StringTable.Get(1990520518), new DoubleValue(y));
                if (error != null) {
                    return context.Rethrow(error);
                }

                return context.Undefined();
            }

            /// <summary>
            /// Sets or clears the host's mask from the first argument.
            /// </summary>
            private ScriptValue ConnectNode(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518382));
                }

                if (args.GetArgCount() <= 0) {
                    return context.Undefined();
                }

                ScriptValue error = args.Invoke(context, 0, out ScriptValue value);
                if (error != null) {
                    return context.Rethrow(error);
                }

                // NullValue.Instance clears the mask. Any other value is passed to GetCounter, and
                // when that gives null the mask is left as it was.
                if (value == NullValue.Instance) {
                    host.ClearMask();
                    return context.Undefined();
                }

                HostObject mask = GetCounter(value as ScriptValue.JsObject);
                if (mask != null) {
                    host.SetMask(mask);
                }

                return context.Undefined();
            }

            /// <summary>
            /// Returns the host's bounds as a new object with four members divided by 20. The
            /// bounds are measured in a space chosen by an optional target argument.
            /// </summary>
            private ScriptValue ComputeBounds(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518396));
                }

                Matrix2 targetMatrix;
                CellReference target = null;
                if (args.GetArgCount() > 0) {
                    var error =
                            args.Invoke(context, 0, out ScriptValue value) ??
                            context.ResolveTarget(value, out target);
                    if (error != null) {
                        return context.Rethrow(error);
                    }
                }

                Matrix2 matrix;
                matrix = null;
                // If the target is the host, matrix stays null and the bounds are in the host's
                // own space. Otherwise the host's transform is used, composed with the inverse of
                // the target's transform when one exists. With no target, the host's transform is
                // used alone.
                if ((object)target != host) {
                    matrix = host.GetTransform();
                    if (target != null) {
                        targetMatrix = target.GetTransform();
                        if (targetMatrix != null) {
                            targetMatrix.Invert();
                            if (matrix == null) {
                                matrix = targetMatrix;
                            } else {
                                matrix = new Matrix2(targetMatrix, matrix);
                            }
                        }
                    }
                }

                Operand2 bounds = host.GetBounds(context, matrix);
                ScriptValue.JsObject result;
                result = new ScriptValue.JsObject(context.GetObjectPrototype());

                // Null bounds yield an empty object rather than undefined.
                if (bounds == null) {
                    return context.Return(result);
                }

                // The members are X, Y, X+Width and Y+Height, each divided by 20. For example,
                // X=200 with Width=400 gives 10 and 30.
                result.AddMember(StringTable.Get(1990518061), new DoubleValue(bounds.X / 20d));
                result.AddMember(StringTable.Get(1990518064), new DoubleValue(bounds.Y / 20d));
                result.AddMember(StringTable.Get(1990518075), new DoubleValue((bounds.X + bounds.Width) / 20d));
                result.AddMember(StringTable.Get(1990518094), new DoubleValue((bounds.Y + bounds.Height) / 20d));
                return context.Return(result);
            }

            /// <summary>
            /// Has two forms: when argument 0 resolves to a target, it tests the target's bounds
            /// against the host; otherwise it reads arguments 0 and 1 as an x, y point.
            /// </summary>
            private ScriptValue HitTestBounds(ExecutionContext context, ref CallArguments args) {
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518412));
                }

                Matrix2 matrix;
                Matrix2 hostMatrix;
                CellReference target;
                uint count = args.GetArgCount();

                // With no arguments the result is false.
                if (count <= 0) {
                    return context.Return(false);
                }

                target = null;
                var error = args.Invoke(context, 0, out ScriptValue value) ?? context.ResolveTarget(value, out target);

                if (error != null) {
                    return context.Rethrow(error);
                }

                // The target's transform is composed with the inverse of the host's transform, so
                // the target's bounds are expressed in host space before HitTest. When target and
                // host are the same object, matrix stays null.
                if (target != null) {
                    matrix = null;
                    if ((object)target != host) {
                        matrix = target.GetTransform();
                        hostMatrix = host.GetTransform();
                        if (hostMatrix != null) {
                            hostMatrix.Invert();
                            if (matrix == null) {
                                matrix = hostMatrix;
                            } else {
                                matrix = new Matrix2(hostMatrix, matrix);
                            }
                        }
                    }

                    Operand2 bounds = target.GetBounds(context, matrix);
                    if (bounds == null) {
                        return context.Return(false);
                    }

                    return context.Return(host.HitTest(context, bounds));
                }

                // If argument 0 resolved to no target and no y argument follows, the result is
                // false.
                if (count <= 1) {
                    return context.Return(false);
                }

                // Argument 0 is read again, this time as a number. Both coordinates are scaled by
                // 20, so 5 becomes 100.
                error = value.GetNumber(context, out double x);
                if (error != null) {
                    return context.Rethrow(error);
                }

                x *= 20;
                double y = 0;
                error = args.Invoke(context, 1, out value) ?? value.GetNumber(context, out y);
                if (error != null) {
                    return context.Rethrow(error);
                }

                y *= 20;

                // The point is mapped into host space through the inverted host transform. If that
                // transform cannot be inverted, the result is false.
                hostMatrix = host.GetTransform();
                if (hostMatrix != null) {
                    if (!hostMatrix.IsInvertible()) {
                        return context.Return(false);
                    }

                    hostMatrix.Invert();
                    hostMatrix.Transform(x, y, out x, out y);
                }

                return context.Return(host.HitTest(context, x, y));
            }

            /// <summary>
            /// Drops the host's drawn paths and both style fields, so drawing afterwards starts
            /// with no line or fill style.
            /// </summary>
            private ScriptValue ClearStyle(ExecutionContext context, ref CallArguments args) {
                SpinnerValue spinner = SpinnerValue.FromObject(args.GetObject());
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518418));
                }

                host.GetDisplayList().SetPaths(null);
                spinner.host = null;
                spinner.binding = null;
                return context.Undefined();
            }

            /// <summary>
            /// Sets the line style stored in spinner.binding from up to eight arguments: width,
            /// colour, alpha, hinting, scale mode, caps, joins and miter limit.
            /// </summary>
            private ScriptValue ApplyStrokeStyle(ExecutionContext context, ref CallArguments args) {
                ScriptValue error;
                string text;
                ScriptValue value;
                int width;
                uint count;
                int color;
                SpinnerValue spinner = SpinnerValue.FromObject(args.GetObject());

                if (spinner == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518438));
                }

                count = args.GetArgCount();
                // Calling with no arguments clears the line style.
                if (count <= 0) {
                    spinner.binding = null;
                    return context.Undefined();
                }

                error = args.Invoke(context, 0, out value);
                if (error != null) {
                    return context.Rethrow(error);
                }

                // ValueConstants.Instance as the width is recorded as -1, and it clears the line
                // style once every other argument has been read.
                if (value == ValueConstants.Instance) {
                    width = -1;
                } else {
                    error = value.GetInt(context, out width);
                    if (error != null) {
                        return context.Rethrow(error);
                    }

                    // The width is clamped and scaled: above 255 it becomes 5100, 0 or below
                    // becomes 0, and anything else is multiplied by 20. So 3 becomes 60 and 300
                    // becomes 5100.
                    if (width > 255) {
                        width = 5100;
                    } else if (width <= 0) {
                        width = 0;
                    } else {
                        width *= 20;
                    }
                }

                ColorValue2 lineColor;
                // Without a colour argument the line is black.
                if (count <= 1) {
                    lineColor = ColorValue2.Black();
                } else {
                    error = args.Invoke(context, 1, out value);
                    if (error != null) {
                        return context.Rethrow(error);
                    }

                    if (value == ValueConstants.Instance) {
                        // The top byte is forced to all ones, so 0x336699 becomes 0xFF336699 until
                        // an alpha argument lowers it.
                        color = -16777216;
                    } else {
                        error = value.GetInt(context, out color);
                        if (error != null) {
                            return context.Rethrow(error);
                        }

                        color |= -16777216;
                    }

                    if (count > 2) {
                        error = args.Invoke(context, 2, out value);
                        if (error != null) {
                            return context.Rethrow(error);
                        }

                        if (value != ValueConstants.Instance) {
                            error = value.GetInt(context, out int alpha);
                            if (error != null) {
                                return context.Rethrow(error);
                            }

                            // Alpha is a percentage mapped onto the top byte. Zero or less clears
                            // it; 1 to 99 gives (alpha*255+50)/100, so 50 becomes 128 and 1
                            // becomes 3; 100 or more leaves 0xFF. The AND works because the top
                            // byte is already all ones.
                            if (alpha <= 0) {
                                color &= 0xffffff;
                            } else if (alpha < 100) {
                                color &= (alpha * 255 + 50) / 100 << 24 | 0xffffff;
                            }
                        }
                    }

                    lineColor = ColorValue2.FromArgb(color);
                }

                // With three arguments or fewer, only width and colour are kept, in a StyleHolder.
                // A width of -1 clears the line style instead.
                if (count <= 3) {
                    if (width < 0) {
                        spinner.binding = null;
                    } else {
                        StyleHolder style = new StyleHolder();
                        style.Width = (ushort)width;
                        style.Style = lineColor;
                        spinner.binding = style;
                    }

                    return context.Undefined();
                }

                FontProgram flags = default;
                error = args.Invoke(context, 3, out value);
                if (error != null) {
                    return context.Rethrow(error);
                }

                // Pixel hinting is set when the fourth argument's IsEmpty reports true.
                if (value.IsEmpty()) {
                    flags.SetPixelHinting(true);
                }

                if (count > 4) {
                    error = args.Invoke(context, 4, out value);
                    if (error != null) {
                        return context.Rethrow(error);
                    }

                    if (value != ValueConstants.Instance) {
                        error = value.GetString(context, out text);
                        if (error != null) {
                            return context.Rethrow(error);
                        }

                        // Each name is first compared exactly. If that fails and the text is at
                        // most 10 characters, it is lowercased once and compared again. Text that
                        // never matches leaves both scale flags clear.
                        bool lowered = false;
                        while (true) {
                            if (text == StringTable.Get(1990518097)) {
                                break;
                            }

                            if (text == StringTable.Get(1990518118)) {
                                flags.SetNoHScale(true);
                                break;
                            }

                            if (text == StringTable.Get(1990518133)) {
                                flags.SetNoVScale(true);
                                break;
                            }

                            if (text == StringTable.Get(1990518150)) {
                                flags.SetNoHScale(true);
                                flags.SetNoVScale(true);
                                break;
                            }

                            if (lowered || text.Length > 10) {
                                break;
                            }

                            lowered = true;
                            text = text.ToLowerInvariant();
                        }
                    }
                }

                if (count > 5) {
                    error = args.Invoke(context, 5, out value);
                    if (error != null) {
                        return context.Rethrow(error);
                    }

                    if (value != ValueConstants.Instance) {
                        error = value.GetString(context, out text);
                        if (error != null) {
                            return context.Rethrow(error);
                        }

                        // Cap names use the same compare-then-lowercase retry, limited to text of
                        // at most 6 characters. An unmatched name keeps Round, and the chosen cap
                        // is applied to both start and end.
                        CapStyle cap = CapStyle.Round;
                        bool lowered = false;
                        while (true) {
                            if (text == StringTable.Get(1990518150)) {
                                cap = CapStyle.None;
                                break;
                            }

                            if (text == StringTable.Get(1990518153)) {
                                cap = CapStyle.Square;
                                break;
                            }

                            if (text == StringTable.Get(1990518174)) {
                                cap = CapStyle.Round;
                                break;
                            }

                            if (lowered || text.Length > 6) {
                                break;
                            }

                            lowered = true;
                            text = text.ToLowerInvariant();
                        }

                        flags.SetStartCap(cap);
                        flags.SetEndCap(cap);
                    }
                }

                if (count > 6) {
                    error = args.Invoke(context, 6, out value);
                    if (error != null) {
                        return context.Rethrow(error);
                    }

                    if (value != ValueConstants.Instance) {
                        error = value.GetString(context, out text);
                        if (error != null) {
                            return context.Rethrow(error);
                        }

                        // Join names are retried in lowercase only when the text is exactly 5
                        // characters long. An unmatched name keeps Round.
                        JoinStyle join = JoinStyle.Round;
                        bool lowered = false;
                        while (true) {
                            if (text == StringTable.Get(1990518178)) {
                                join = JoinStyle.Bevel;
                                break;
                            }

                            if (text == StringTable.Get(1990518198)) {
                                join = JoinStyle.Miter;
                                break;
                            }

                            if (text == StringTable.Get(1990518174)) {
                                join = JoinStyle.Round;
                                break;
                            }

                            if (lowered || text.Length != 5) {
                                break;
                            }

                            lowered = true;
                            text = text.ToLowerInvariant();
                        }

                        flags.SetJoinStyle(join);
                    }
                }

                // The miter limit defaults to 3 when absent or ValueConstants.Instance, and is
                // otherwise clamped to 1..255. For example, 0.5 becomes 1, 300 becomes 255 and 4.5
                // is kept; NaN fails every comparison and falls through to 3.
                FontMetrics miter = default;
                if (count <= 7) {
                    miter.SetFixed(3);
                } else {
                    error = args.Invoke(context, 7, out value);
                    if (error != null) {
                        return context.Rethrow(error);
                    }

                    if (value == ValueConstants.Instance) {
                        miter.SetFixed(3);
                    } else {
                        error = value.GetNumber(context, out double limit);
                        if (error != null) {
                            return context.Rethrow(error);
                        }

                        if (limit >= 255) {
                            miter.SetFixed(255);
                        } else if (limit <= 1) {
                            miter.SetFixed(1);
                        } else if (limit > 1) {
                            miter.SetValue(limit);
                        } else {
                            miter.SetFixed(3);
                        }
                    }
                }

                // The width is checked only after all arguments are read, so argument errors still
                // surface when the width was ValueConstants.Instance.
                if (width < 0) {
                    spinner.binding = null;
                    return context.Undefined();
                }

                // The full style combines width, line flags and miter limit with a solid brush of
                // the line colour.
                PathSegment segment = new PathSegment();
                segment.Width = (ushort)width;
                segment.LineFlags = flags;
                segment.MiterLimit = miter;
                SolidBrushItem brush = new SolidBrushItem();
                brush.Brush = lineColor;
                segment.Fill = brush;
                spinner.binding = segment;
                return context.Undefined();
            }

            /// <summary>
            /// Sets the fill brush stored in spinner.host from a colour and optional alpha. Calling
            /// with no arguments, or with ValueConstants.Instance as the colour, clears it.
            /// </summary>
            private ScriptValue ApplyFillStyle(ExecutionContext context, ref CallArguments args) {
                ScriptValue error;
                SpinnerValue spinner = SpinnerValue.FromObject(args.GetObject());
                HostObject host = GetCounter(args.GetObject());

                if (host == null) {
                    return context.ThrowError(true, StringTable.Get(1990518036), StringTable.Get(1990518454));
                }

                int color;

                uint count = args.GetArgCount();
                if (count <= 0) {
                    spinner.host = null;
                } else {
                    error = args.Invoke(context, 0, out ScriptValue value);
                    if (error != null) {
                        return context.Rethrow(error);
                    }

                    if (value == ValueConstants.Instance) {
                        spinner.host = null;
                    } else {
                        error = value.GetInt(context, out color);
                        if (error != null) {
                            return context.Rethrow(error);
                        }

                        // The same opacity and alpha-percentage rules as ApplyStrokeStyle apply to
                        // the fill colour.
                        color |= -16777216;

                        if (count > 1) {
                            error = args.Invoke(context, 1, out value);
                            if (error != null) {
                                return context.Rethrow(error);
                            }

                            if (value != ValueConstants.Instance) {
                                error = value.GetInt(context, out int alpha);
                                if (error != null) {
                                    return context.Rethrow(error);
                                }

                                if (alpha <= 0) {
                                    color &= 0xffffff;
                                } else if (alpha < 100) {
                                    color &= (alpha * 255 + 50) / 100 << 24 | 0xffffff;
                                }
                            }
                        }

                        SolidBrushItem brush;
                        brush = new SolidBrushItem();
                        brush.Brush = ColorValue2.FromArgb(color);

                        spinner.host = brush;
                    }
                }

                // After the fill changes, if the display list has paths and the last entry of the
                // last path already has items, AppendReset is called on that path. Reading
                // path[path.Count - 1] requires that last path to be non-empty.
                List<List<Argument>> paths = host.GetDisplayList().GetPaths();
                if (paths != null && paths.Count > 0) {
                    var path = paths[paths.Count - 1];
                    Argument last = path[path.Count - 1];
                    if (last.Items.Count > 0) {
                        AppendReset(path, last);
                    }
                }

                return context.Undefined();
            }
        }
    }
}
