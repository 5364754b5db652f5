/*
 * Abstract base for script operators whose Kind is Push, with four nested sealed variants. The two
 * jump variants read none of their fields in Execute and call context.uph, JumpIfTrueAction with
 * true and JumpIfFalseAction with false, each with a string from the table.
 * EvaluateExpressionAction evaluates one expression. ActionSequence evaluates its statements in
 * order and stops early when context.uqp rejects an outcome. ToString writes a table string
 * followed by the node's label, expression or operand list.
 */
using System.Collections.Generic;
using System.Text;

internal abstract class ActionNode : OperatorBase
{
    protected ActionNode ()
    {
    }
    public override OperatorKind Kind ()
    {
        return OperatorKind.Push;
    }
    /// <summary>
    /// Writes the first expression, then each later one preceded by a separator string, so [a, b,
    /// c] becomes a, sep, b, sep, c; an empty list appends nothing.
    /// </summary>
    private void AppendExpressions (StringBuilder builder, List<ExpressionBase> expressions)
    {
        if (expressions.Count > 0)
        {
            builder.Append (expressions [0]);
            for (int index = 1; index < expressions.Count; index++)
            {
                builder.Append (StringTable.adwg (1990520718)).Append (expressions [index]);
            }
        }
    }
    internal sealed class JumpIfTrueAction : ActionNode
    {
        public ExpressionBase.ain Label;
        public JumpIfTrueAction ()
        {
        }
        public override string ToString ()
        {
            return StringTable.adwg (1990503385) + Label.ToString ();
        }
        public override ScriptValue Execute (EvalContext context)
        {
            return context.uph (true, StringTable.adwg (1990503382));
        }
    }
    internal sealed class EvaluateExpressionAction : ActionNode
    {
        public ExpressionBase Expression;
        public EvaluateExpressionAction ()
        {
        }
        public override string ToString ()
        {
            return StringTable.adwg (1990503385) + Expression.ToString ();
        }
        public override ScriptValue Execute (EvalContext context)
        {
            ScriptValue result;
            // A non-null value from the evaluation call is returned as it is; only when it is null
            // is the out result passed to context.urs.
            return Expression.__nfa07390a979ca67134af4ab4 (context, out result) ?? context.urs (result);
        }
    }
    internal sealed class ActionSequence : ActionNode
    {
        public List<ExpressionBase> Statements;
        public ActionSequence ()
        {
        }
        public override string ToString ()
        {
            StringBuilder builder = new StringBuilder (StringTable.adwg (1990503382));
            builder.Append (' ');
            AppendExpressions (builder, Statements);
            return builder.ToString ();
        }
        public override ScriptValue Execute (EvalContext context)
        {
            for (int index = 0, count = Statements.Count; index < count; index++)
            {
                ScriptValue result;
                // Each statement is evaluated the same way as in EvaluateExpressionAction.
                ScriptValue outcome = Statements [index].__nfa07390a979ca67134af4ab4 (context, out result) ?? context.urs (result);
                // When context.uqp rejects an outcome, that outcome is returned and no later
                // statement runs.
                if (!context.uqp (outcome))
                {
                    return outcome;
                }
            }
            // Null is returned only after every statement's outcome has passed context.uqp,
            // including when the list is empty.
            return null;
        }
    }
    internal sealed class JumpIfFalseAction : ActionNode
    {
        public List<ExpressionBase> Conditions;
        public JumpIfFalseAction ()
        {
        }
        public override string ToString ()
        {
            StringBuilder builder = new StringBuilder (StringTable.adwg (1990503382));
            builder.Append (' ');
            AppendExpressions (builder, Conditions);
            return builder.ToString ();
        }
        public override ScriptValue Execute (EvalContext context)
        {
            return context.uph (false, StringTable.adwg (1990503382));
        }
    }
}
