/*
 * Range node with fixed start, end and level, holding a growable child list; AddChild ignores
 * null.
 */
using System.Collections.Generic;

internal sealed class LayoutNode
{
    public readonly int Start;
    public readonly int End;
    public readonly int Level;
    public readonly List<LayoutNode> Children;

    public LayoutNode(int start, int end, int level)
    {
        Start = start;
        End = end;
        Level = level;
        Children = new List<LayoutNode>();
    }

    public void AddChild(LayoutNode child)
    {
        if (child != null)
        {
            Children.Add(child);
        }
    }
}
