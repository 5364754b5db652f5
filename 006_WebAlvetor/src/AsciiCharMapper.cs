/*
 * An operation node that reports its kind as MbCharToAscii and, when an evaluator visits it,
 * returns the expression built by CharCodeFunction.EvaluateCharCode.
 */
using System.Security;
using System.Runtime.CompilerServices;

using System.Drawing.Drawing2D;
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

sealed class AsciiCharMapper : Operation
{
	public AsciiCharMapper()
		: base()
	{
	}

	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42062721);
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.MbCharToAscii;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		return CharCodeFunction.EvaluateCharCode(evaluator);
	}
}
