/*
 * Operation that points a SequenceNode at a target index. Accept pops one value through
 * ResolveTarget, which turns it into a node and a zero-based index. Accept then sets auto-advance
 * from target.IsPlaying() and, when an index was found, sets the target index to that index plus
 * offset.
 */
using System;
using WebAlvetor.ImageGlue;
using WebAlvetor.IG;

sealed class PageLocation : Operation
{
    /// <summary>
    /// Its IsPlaying() result decides whether the node auto-advances after the jump.
    /// </summary>
    public PlaybackFlags target;

    /// <summary>
    /// Added to the resolved zero-based index; because it is a ushort, it can only move the target
    /// forward.
    /// </summary>
    public ushort offset;

    public PageLocation()
    {
    }

    public override string ToString()
    {
        return ManifestStrings.ResolveString(-42062325) + this.target.ToString() + ManifestStrings.ResolveString(-42041696) + this.offset.ToString() + ManifestStrings.ResolveString(-42041671);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind Kind()
    {
        return OperatorKind.GoToFrame2;
    }

    /// <summary>
    /// An error from ResolveTarget is returned unchanged, and a null node returns null with nothing
    /// changed. Auto-advance is set even when the index is -1, and in that case the target index is
    /// left alone. Example: a literal 3 with offset 2 gives index 2 and target 4.
    /// </summary>
    public override Expression2 Accept(Evaluator2 evaluator)
    {
        SequenceNode node;
        int index;
        Expression2 result = PageLocation.ResolveTarget(evaluator, out node, out index);
        if (result != null || node == null)
        {
            return result;
        }
        node.SetAutoAdvance(this.target.IsPlaying());
        if (index >= 0)
        {
            node.SetTargetIndex(index + this.offset);
        }
        return null;
    }

    /// <summary>
    /// Indices arrive one-based and are returned zero-based. A literal uses the current object. A
    /// text value may name a node before its last colon: for "a:b:intro", FindPathPrefix gets the
    /// path and the colon position, and "intro" is kept, then parsed as an integer or looked up in
    /// the source's Index map. A prefix that is not a SequenceNode gives a null node and -1 with no
    /// error. The text "0" gives -1, the same as a failed lookup.
    /// </summary>
    public static Expression2 ResolveTarget(Evaluator2 evaluator, out SequenceNode node, out int index)
    {
        Expression2 value;
        string path;
        Expression2 error = evaluator.PopValue(out value);
        if (error != null)
        {
            node = null;
            index = -1;
            return error;
        }
        if (value is Expression2.Literal)
        {
            node = evaluator.GetCurrentObject();
            if (!((Expression2.Literal)value).TryGetIndex(out index))
            {
                index = -1;
            }
            else
            {
                index = index - 1;
            }
            return null;
        }
        error = value.ToText(evaluator, out path);
        if (error != null)
        {
            node = null;
            index = -1;
            return error;
        }
        int separator = path.LastIndexOf(':');
        if (separator < 0)
        {
            node = evaluator.GetCurrentObject();
        }
        else
        {
            node = evaluator.FindPathPrefix(path, separator) as SequenceNode;
            if (node == null)
            {
                index = -1;
                return null;
            }
            path = path.Substring(separator + 1);
        }
        if (!Evaluator2.TryParseInt32Exact(path, out index) && !node.GetSettings().GetSource().Index.TryGetValue(path, out index))
        {
            index = -1;
        }
        else
        {
            index = index - 1;
        }
        return null;
    }
}
