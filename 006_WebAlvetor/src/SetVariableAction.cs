    /// <summary>
    /// Assigns a value to a named target during evaluation. Accept pops a target and a value, turns
    /// the target into a path string and passes both to ResolveQualified, returning any non-null
    /// result along the way at once as the error. Without a colon the evaluator resolves the
    /// parent: with no parent the whole path is set as a target value, a parent that is not a
    /// ScriptObject ends with null and no assignment, otherwise the part after the reported
    /// separator is set on it. With a colon, the text before the last colon is resolved as a range
    /// and the part after it is set.
    /// </summary>
    internal sealed class SetVariableAction : Operation
    {
        public override string ToString()
        {
            return ManifestStrings.ResolveString(-42059675);
        }

        public override OperatorKind Kind()
        {
                return OperatorKind.SetVariable;
        }

        public override Expression2 Accept(Evaluator2 evaluator)
        {
            Expression2 target;
            Expression2 value;
            Expression2 error;
            if ((error = evaluator.PopTwo(out target, out value)) != null)
            {
                return error;
            }
            string path;
            return target.ToText(evaluator, out path) ?? ResolveQualified(evaluator, path, value);
        }

        public static Expression2 ResolveQualified(Evaluator2 evaluator, string path, Expression2 value)
        {
            int colon = path.LastIndexOf(':');
            if (colon < 0)
            {
                Expression2 parent;
                char separator;
                Expression2 error = evaluator.ResolveParent(path, out parent, out separator);
                if (error != null)
                {
                    return error;
                }
                if (parent == null)
                {
                    return evaluator.SetTargetValue(path, value);
                }
                Expression2.ScriptObject scriptObject = parent as Expression2.ScriptObject;
                if (scriptObject == null)
                {
                    return null;
                }
                return scriptObject.SetValue(evaluator, path.Substring(path.LastIndexOf(separator) + 1), value);
            }
            else
            {
                Expression2 resolved;
                Expression2 error = evaluator.ResolveValueRange(path, colon, out resolved);
                if (error != null)
                {
                    return error;
                }
                Expression2.ScriptObject scriptObject = resolved as Expression2.ScriptObject;
                if (scriptObject == null)
                {
                    return null;
                }
                return scriptObject.SetValue(evaluator, path.Substring(colon + 1), value);
            }
        }
    }
