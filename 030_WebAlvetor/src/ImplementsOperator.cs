/// <summary>
/// Resolves the operator by reading an operand and a declaration from the parse context, resolving
/// the declaration to a target, then reading a counted run of further arguments and storing them on
/// that target as an array.
/// </summary>
internal sealed class ImplementsOperator : OperatorBase
{
  public ImplementsOperator ()
  {
  }

  public override string ToString ()
  {
    return StringTable.anny (1402968276);
  }

  public override OperatorKind GetKind ()
  {
    return OperatorKind.ImplementsOp;
  }

  public override Expression Resolve (ParseContext context)
  {
    int count;
    Expression.amz target;
    bool bDynamic;

    Expression interfaceExpr, operand, list;
    // jzm yields the operand and the declaration list, and any error here stops resolution before
    // anything more is read.
    Expression error = context.jzm (out operand, out list);
    if (null != error) return error;

    // ozu supplies count, the number of extra arguments that the loop below reads from the
    // context.
    if (null != (error = operand.ozu (context, out bDynamic, out count))) return error;

    target = null;
    Expression.anh[] interfaces = null;

    if (null == error) {
      Expression.anh declaration;
      if (null == (declaration = list as Expression.anh)) error = context.jwn (false, StringTable.anny (1402968229));
      else {
        Expression.amz unused;
        error = declaration.qiq (context, (Expression.amz)declaration, StringTable.anny (1402978506), out interfaceExpr, out unused);
        if (null == error && null == (target = interfaceExpr as Expression.amz)) error = context.jwn (false, StringTable.anny (1402968229));
      }
    }

    // With count zero or negative no arguments are read and nothing is stored, so the result is
    // the declaration error or null.
    if (0 >= count) return error;
    if (null == error) interfaces = new Expression.anh[count];

    // All count arguments are read even after an error, so every one is consumed; while error is
    // set, the short-circuit skips the store, so the null interfaces array is never indexed.
    for (int nArg = 0 ; nArg < count ; nArg++) {
      Expression argError = context.jyv (out operand);
      // An earlier declaration or type error takes precedence over an argument-read error.
      if (null != argError) return error ?? argError;

      if (null == error && null == (interfaces[nArg] = operand as Expression.anh)) error = context.jwn (false, StringTable.anny (1402968229));
    }

    if (null != error) return error;

    // This is reached only with no error and count above zero, so both target and interfaces are
    // non-null.
    target.qid = interfaces;
    return null;
  }
}
