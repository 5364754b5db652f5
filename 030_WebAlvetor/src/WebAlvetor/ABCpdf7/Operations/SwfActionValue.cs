/*
 * Holds a value's type code and exposes two shared instances, for undefined and for null. The
 * constructor is private, so code outside this class gets values only through the Undefined and
 * Null properties. Each property returns the same instance on every call.
 */
using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf7.Operations
{
	/// <summary>
	/// SWF action value.
	/// </summary>
	[Category("Settings"), Description("SWF action value.")]
	internal sealed class SwfActionValue
	{
		#region Fields

		private static readonly SwfActionValue _undefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);
		private static readonly SwfActionValue _null = new SwfActionValue(SwfActionDataTypeCode.Null);
		/// <summary>
		/// Assigned only in the constructor and never changed afterwards.
		/// </summary>
		private SwfActionDataTypeCode _typeCode;

		#endregion

		#region Constructors

		private SwfActionValue(SwfActionDataTypeCode typeCode)
		{
			_typeCode = typeCode;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The undefined value.
		/// </summary>
		[Category("Settings"), Description("The undefined value.")]
		public static SwfActionValue Undefined
		{
			get { return _undefined; }
		}

		/// <summary>
		/// The null value.
		/// </summary>
		[Category("Settings"), Description("The null value.")]
		public static SwfActionValue Null
		{
			get { return _null; }
		}

		/// <summary>
		/// The type code.
		/// </summary>
		[Category("Settings"), Description("The type code.")]
		public SwfActionDataTypeCode TypeCode
		{
			get { return _typeCode; }
		}

		#endregion
	}
}
