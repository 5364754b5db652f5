/*
 * Builds a tree of ContainerNode objects while counting, for each open scope, how many nodes,
 * primary writers and secondary writers were pushed, and which label applies. BeginScope pushes
 * zero counts and inherits the current label. Each Push call adds an entry and bumps the innermost
 * count, and EndScope pops exactly that many entries. Each pushed node is also added to the
 * children of the node below it. Finish closes the innermost scope and returns the bottom-most
 * remaining node, or null.
 */
#region

using System;
using System.Collections.Generic;
using WebAlvetor.IG.Helpers;

#endregion

internal sealed class StateTracker
{
    /// <summary>
    /// Set by Finish so that later EndScope calls return null without popping; BeginScope clears
    /// it.
    /// </summary>
    private bool finished;
    private readonly Stack<ContainerNode> nodes = new();
    private readonly Stack<int> nodeCounts = new();

    private readonly Stack<XmlAttributeWriter> primaries = new();

    private readonly Stack<int> primaryCounts = new();

    private readonly Stack<XmlAttributeWriter> secondaries = new();

    private readonly Stack<int> secondaryCounts = new();

    private readonly Stack<string> labels = new();

    /// <summary>
    ///     Initializes a new instance of the <see cref="StateTracker" /> class.
    /// </summary>
    public StateTracker()
    {
    }

    public ContainerNode Finish()
    {
        // Closes the innermost scope first; the loop below then leaves oGeo holding the node
        // pushed earliest.
        EndScope();
        finished = true;
        ContainerNode oGeo = null;
        while (nodes.Count > 0)
        {
            oGeo = nodes.Pop();
        }
        primaries.Clear();
        nodeCounts.Clear();
        primaryCounts.Clear();
        secondaryCounts.Clear();
        labels.Clear();
        return oGeo;
    }

    /// <summary>
    ///     This call precedes and matches <see cref="EndScope" /> calls.
    /// </summary>
    public void BeginScope()
    {
        // Reopens tracking after a Finish.
        finished = false;
        nodeCounts.Push(0);
        primaryCounts.Push(0);
        secondaryCounts.Push(0);
        // A new scope inherits the current label, and a first scope starts with null.
        if (labels.Count > 0)
        {
            labels.Push(labels.Peek());
        }
        else
        {
            labels.Push(null);
        }
    }

    public ContainerNode EndScope()
    {
        if (finished)
        {
            return null;
        }

        // The counts popped here come from the matching BeginScope; with no scope open, Stack.Pop
        // throws.
        for (var k = primaryCounts.Pop(); k > 0; k--)
        {
            primaries.Pop();
        }
        for (var l = secondaryCounts.Pop(); l > 0; l--)
        {
            secondaries.Pop();
        }
        ContainerNode oGeo = null;

        // Popping in reverse leaves oGeo as the first node of this scope; if A then B were pushed,
        // B is popped first and A is kept.
        for (var j = nodeCounts.Pop(); j > 0; j--)
        {
            oGeo = nodes.Pop();
        }
        labels.Pop();
        // The node is returned only when no nodes remain; otherwise it stays linked as a child and
        // null is returned.
        if (nodes.Count != 0)
        {
            return null;
        }
        return oGeo;
    }

    public void PushNode(ContainerNode oGeometry)
    {
        if (nodeCounts.Count > 0)
        {
            if (nodes.Count > 0)
            {
                // Links the node under the current top before pushing it, so pushing A and then B
                // makes B a child of A.
                nodes.Peek().GetChildren().Add(oGeometry);
            }
            nodes.Push(oGeometry);
            int i = nodeCounts.Pop();
            // Stack has no in-place update, so the top count is popped, incremented and pushed
            // back.
            nodeCounts.Push(++i);
            return;
        }
        // Thrown when no BeginScope has opened a scope.
        throw new InvalidOperationException(Resx.GetString(Resx.ResId.L0ExceptionContainerMissing));
    }

    public void PushPrimary(XmlAttributeWriter oCoaElement)
    {
        if (primaryCounts.Count > 0)
        {
            primaries.Push(oCoaElement);
            int i = primaryCounts.Pop();
            primaryCounts.Push(++i);
            return;
        }
        throw new InvalidOperationException(Resx.GetString(Resx.ResId.L0ExceptionContainerMissing));
    }

    public void PushSecondary(XmlAttributeWriter oCoaElement)
    {
        if (secondaryCounts.Count > 0)
        {
            secondaries.Push(oCoaElement);
            int i = secondaryCounts.Pop();
            secondaryCounts.Push(++i);
            return;
        }
        throw new InvalidOperationException(Resx.GetString(Resx.ResId.L0ExceptionContainerMissing));
    }

    public ContainerNode PeekNode()
    {
        if (nodes.Count <= 0)
        {
            return null;
        }
        return nodes.Peek();
    }

    public XmlAttributeWriter PeekPrimary()
    {
        if (primaries.Count <= 0)
        {
            // An empty stack yields a new writer built from ColorValue2.wfw() on each call.
            return new XmlAttributeWriter(ColorValue2.wfw());
        }
        return primaries.Peek();
    }

    public XmlAttributeWriter PeekSecondary()
    {
        if (secondaries.Count <= 0)
        {
            return new XmlAttributeWriter(ColorValue2.wfw());
        }
        return secondaries.Peek();
    }

    public string PeekLabel()
    {
        if (labels.Count <= 0)
        {
            return null;
        }
        return labels.Peek();
    }

    public void SetLabel(string sGeoName)
    {
        // Replaces only the innermost label, so outer scopes keep theirs; with no scope open, the
        // label is pushed on its own.
        if (labels.Count > 0)
        {
            labels.Pop();
        }
        labels.Push(sGeoName);
    }
}
