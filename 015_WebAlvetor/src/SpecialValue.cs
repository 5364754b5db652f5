/*
 * Represents the two special script values, undefined and null, as shared instances distinguished
 * by their Kind.
 */
using System.ComponentModel;
using System.Diagnostics;

[Category( "Settings" )]
sealed internal class SpecialValue
{
	/// <summary>
	/// Set once in the constructor and exposed read-only through Kind.
	/// </summary>
	private SpecialValueKind _code;
	/// <summary>
	/// Private and called only by the two static fields below, so exactly two instances exist and
	/// they can be compared by reference.
	/// </summary>
	private SpecialValue( SpecialValueKind code )
	{
		_code = code;
	}
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	static readonly SpecialValue _undefinedValue = new SpecialValue( SpecialValueKind.Undefined );
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	static readonly SpecialValue _nullValue = new SpecialValue( SpecialValueKind.Null );
	/// <summary>
	/// Returns the undefined value.
	/// </summary>
	[Category( "Settings" ),
	Description( "The undefined value." )]
	static public SpecialValue Undefined { get { return _undefinedValue; } }
	/// <summary>
	/// Returns the null value.
	/// </summary>
	[Category( "Settings" ),
	Description( "The null value." )]
	static public SpecialValue Null { get { return _nullValue; } }
	/// <summary>
	/// Returns the type code.
	/// </summary>
	[Category( "Settings" ),
	Description( "The type code." )]
	public SpecialValueKind Kind { get { return _code; } }
}
