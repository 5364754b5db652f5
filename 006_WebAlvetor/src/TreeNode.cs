/*
 * Tree node holding a start index, an end index and a nesting level, plus a list of child nodes.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Security.Cryptography;
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

////////////////////////////////////////////////////////////////////////////////
internal sealed class TreeNode
{
  public readonly Int32 StartIndex;

  public readonly Int32 EndIndex;

  public readonly Int32 Level;

  public readonly List<TreeNode> Children;

  public TreeNode(Int32 startIndex, Int32 endIndex, Int32 level)
  {
    StartIndex = startIndex;
    EndIndex = endIndex;
    Level = level;
    Children = new List<TreeNode>();
  }

  public void AddChild(TreeNode child)
  {
    // Null children are skipped silently, so AddChild never puts null into Children.
    if (child != null)
      Children.Add(child);
  }
}
