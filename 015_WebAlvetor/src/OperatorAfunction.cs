/*
 * Two script operators, each reading one argument from the evaluation context; if fetching fails
 * they return its error code, otherwise they wrap with MakeResult either the argument's type or a
 * random whole number below a limit.
 */
using System;

sealed internal class TypeOfFunction : OperatorBase
{
	public TypeOfFunction()
	{
	}

	public override string ToString()
	{
		return StringTable.GetString( 1990504282 );
	}
	public override OperatorKind Kind
	{
		get
		{
			return OperatorKind.TypeOf;
		}
	}
	public override ScriptValue Evaluate( EvalContext oInvokeService )
	{
		ScriptValue oArgument;
		ScriptValue oError = oInvokeService.GetArgument( out oArgument );
		if ( oError != null )
			return oInvokeService.GetErrorCode( oError );
		else
			return oInvokeService.MakeResult( (ScriptValue)oArgument.GetTypeOf() );
	}
}

sealed internal class RandomNumberFunction : OperatorBase
{
	public RandomNumberFunction()
	{
	}

	public override string ToString()
	{
		return StringTable.GetString( 1990503417 );
	}
	public override OperatorKind Kind
	{
		get
		{
			return OperatorKind.RandomNumber;
		}
	}
	public override ScriptValue Evaluate( EvalContext oInvokeService )
	{
		double dLimit;
		ScriptValue oError = oInvokeService.GetSafeNumberArgument( out dLimit );
		// Rejects limits below 2, infinity and NaN, since NaN fails both comparisons; a limit of
		// 6.7 truncates to 6, so a draw of 0.5 gives 3.
		if ( oError != null )
			return oInvokeService.GetErrorCode( oError );
		else
		if ( !( dLimit >= 2d && dLimit < double.PositiveInfinity ) )
			return oInvokeService.GetArgumentDomain();
		else
			return oInvokeService.MakeResult( Math.Truncate( oInvokeService.GetRandomGenerator().NextDouble() * Math.Truncate( dLimit ) ) );
	}
}
