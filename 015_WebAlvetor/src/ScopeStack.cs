/*
 * Keeps a stack of frames, each holding a start point, an end point, a style and an optional node.
 * Every new frame starts as a copy of the one below it. PushScope and PopScope bracket a scope,
 * and the setters and AddEntry act on the top frame, so a PushScope must come first. AddEntry
 * makes the first item of a frame its node and hands each later item, together with that node, to
 * a newly created T0.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;

#endregion

internal sealed class ScopeStack<T0, T1> where T0 : Codecs.Builder<T0, T1>, new()
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<ScopeFrame> frames = new();

    /// <summary>
    ///     Initializes a new instance of the <see cref="ScopeStack{T0,T1}" /> class.
    /// </summary>
    public ScopeStack()
    {
    }

    /// <summary>
    ///     Creates a new restore point, allowing you to enter and exit contexts.
    /// </summary>
    public void PushScope()
    {
        // The first frame gets the default start and end; later frames copy the top, so changes
        // made inside the scope are discarded by PopScope.
        frames.Push(frames.Count > 0 ? new ScopeFrame(frames.Peek()) : new ScopeFrame());
    }

    /// <summary>
    ///     Removes the surrounding frame.
    /// </summary>
    public void PopScope()
    {
        // Stack.Pop throws InvalidOperationException when empty, so each PopScope needs an earlier
        // PushScope.
        frames.Pop();
    }

    public void AddEntry(Codecs.CodecItem<T0, T1> pstmGeometry)
    {
        // Stack.Peek throws when no scope has been pushed.
        var pstmCurrent = frames.Peek().GetNode();
        if (pstmCurrent != null)
        {
            // A new T0, allowed by the new() constraint, receives the current node and
            // pstmGeometry.akfi(); the frame keeps its existing node.
            Activator.CreateInstance<T0>().__n098f875867753f17b24957fc(pstmCurrent, pstmGeometry.akfi());
        }
        else
        {
            // The first entry of a frame is stored as the node itself, with no T0 call.
            frames.Peek().SetNode(pstmGeometry);
        }
    }

    public void SetStartPoint(Codecs.dkl yByteOrder)
    {
        frames.Peek().SetStart(yByteOrder);
    }

    public void SetEndPoint(Codecs.dkl tgtByteOrder)
    {
        frames.Peek().SetEnd(tgtByteOrder);
    }

    public void SetStyle(Candidate cyOutputICCProfile)
    {
        frames.Peek().SetStyleValue(cyOutputICCProfile);
    }

    /// <summary>
    ///     Returns the current frame.
    /// </summary>
    public ScopeFrame CurrentScope()
    {
        return frames.Peek();
    }

    internal sealed class ScopeFrame
    {
        private Codecs.CodecItem<T0, T1> node;
        private Codecs.dkl start;
        private Codecs.dkl end;
        private Candidate style;

        public ScopeFrame()
        {
            // Start and end both begin from ColorValue2.wfw() and a default value; node and style
            // start as null.
            start = new Codecs.dkl(ColorValue2.wfw(),
                default(dje_zS2LHQCNN8UCA2S42WGVU3JDFAB7T2G6NBFV6F59FRHK6JB2_ejd.dje_zEMWRNDF3_ejd));
            end = new Codecs.dkl(ColorValue2.wfw(),
                default(dje_zS2LHQCNN8UCA2S42WGVU3JDFAB7T2G6NBFV6F59FRHK6JB2_ejd.dje_zEMWRNDF3_ejd));
        }

        public ScopeFrame(ScopeFrame cInitializer)
        {
            // Start and end are rebuilt through the dkl copy constructor, while the style
            // reference is taken as is.
            start = new Codecs.dkl(cInitializer.GetStart());
            end = new Codecs.dkl(cInitializer.GetEnd());
            if (cInitializer.GetNode() != null)
            {
                // The node is wrapped in a new CodecItem with a null Matrix2, and a frame without
                // a node yields a copy without one.
                node = new Codecs.CodecItem<T0, T1>(cInitializer.GetNode(), (Matrix2)null);
            }
            style = cInitializer.GetStyle();
        }

        public Codecs.CodecItem<T0, T1> GetNode()
        {
            return node;
        }

        public void SetNode(Codecs.CodecItem<T0, T1> pstmGeometry)
        {
            node = pstmGeometry;
        }

        public Codecs.dkl GetStart()
        {
            return start;
        }

        public void SetStart(Codecs.dkl yByteOrder)
        {
            start = yByteOrder;
        }

        public Codecs.dkl GetEnd()
        {
            return end;
        }

        public void SetEnd(Codecs.dkl tgtByteOrder)
        {
            end = tgtByteOrder;
        }

        public Candidate GetStyle()
        {
            return style;
        }

        public void SetStyleValue(Candidate cyOutputICCProfile)
        {
            style = cyOutputICCProfile;
        }

        public override string ToString()
        {
            // Node and style text are joined with no separator and are empty when null; start "a",
            // end "b" and neither node nor style give "[a/b/]".
            return string.Format("[{0}/{1}/{2}{3}]", start.ToString(),
                end.ToString(), node == null ? string.Empty : node.ToString(),
                style == null ? string.Empty : style.aaff());
        }
    }
}
