/*
 * Defines a filter that passes when the given guard judges its source's primary value positive, a
 * message-only exception, and a token whose string form is the text it was built with.
 */
using System;

internal sealed class ValueFilter : ObjectCloner
{
    public ColorValue3 Source;

    public ValueFilter()
    {
    }

    public void CopyStateTo(ValueFilter target)
    {
        target.Source = Source;
    }

    public override bool Evaluate(INumericGuard guard)
    {
        // Only Primary is tested, so other parts of Source never affect the result.
        return guard.IsPositive(Source.Primary);
    }
}

internal sealed class OperationException : Exception
{
    public OperationException(string message) : base(message)
    {
    }
}

internal sealed class TextToken : TextBase
{
    private string text;

    internal TextToken(string value)
    {
        text = value;
    }

    public override string ToString()
    {
        return text;
    }
}
