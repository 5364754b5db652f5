/*
 * Resolves an assignment: the operator reads a name and a value, ozq turns the name into a path,
 * and ResolveQualified finds the container and member from that path. An error from any lookup
 * step is returned at once.
 */
using System;

internal sealed class SetVariableOperator : OperatorBase
{
  public SetVariableOperator () {
  }

  public override string ToString () {
    return StringTable.anny (1402984136);
  }

  public override OperatorKind GetKind () {
    return OperatorKind.SetVariable;
  }

  public override Expression Resolve (ParseContext context) {
    Expression name;

    Expression value;
    Expression error = context.jzm (out name, out value);
    if (null != error) return error;

    string path;

    Expression result = name.ozq (context, out path);
    return null != result ? result : ResolveQualified (context, path, value);
  }

  static public Expression ResolveQualified (ParseContext context, string path, Expression value) {
    Expression target;
    Expression error;
    Expression.amz container;
    // The last colon splits the container path from the member, e.g. for "a:b:c" nIndex is 3, jxz
    // resolves the container, and "c" is set.
    int nIndex = path.LastIndexOf (':');

    if (nIndex < 0) {
      char ch;

      error = context.jya (path, out target, out ch);
      if (null != error) return error;

      // A path that resolves to no target is handed to jyi with the value, while a target that is
      // not a container yields null and no error.
      if (null == target) return context.jyi (path, value);
      if (null == (container = target as Expression.amz)) return null;

      // The member name follows the last ch; if ch is absent, LastIndexOf returns -1 and the whole
      // path is used.
      return container.qir (context, path.Substring (path.LastIndexOf (ch) + 1), value);
    }

    error = context.jxz (path, nIndex, out target);
    if (null != error) return error;

    if (null == (container = target as Expression.amz)) return null;

    return container.qir (context, path.Substring (nIndex + 1), value);
  }
}
