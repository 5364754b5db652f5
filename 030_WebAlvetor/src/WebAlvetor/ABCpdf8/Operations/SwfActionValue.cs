/*
 * Represents SWF action values of a fixed kind. The constructor is private, so the only instances
 * are the two shared singletons for Undefined and Null, and each one carries nothing but its type
 * code.
 */
using System;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf8.Operations {

	/// <summary>
	/// SWF action value.
	/// </summary>
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("SWF action value.")]
	internal sealed class SwfActionValue {

		#region Constructors

		/// <summary>
		/// Private, so the static fields below are the only place that instances are created.
		/// </summary>
		private SwfActionValue(SwfActionDataTypeCode typeCode) {
			this._typeCode = typeCode;
		}

		#endregion
		#region Properties

		/// <summary>
		/// The undefined value.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The undefined value.")]
		public static SwfActionValue Undefined { get { return SwfActionValue._undefined; } }

		/// <summary>
		/// The null value.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The null value.")]
		public static SwfActionValue Null { get { return SwfActionValue._null; } }

		/// <summary>
		/// The type code.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The type code.")]
		public SwfActionDataTypeCode TypeCode { get { return this._typeCode; } }

		#endregion
		#region Private

		private SwfActionDataTypeCode _typeCode;
		/// <summary>
		/// Both singletons are built once when the type is initialized and are shared by every
		/// caller.
		/// </summary>
		private static readonly SwfActionValue _undefined = new SwfActionValue(SwfActionDataTypeCode.Undefined);
		private static readonly SwfActionValue _null = new SwfActionValue(SwfActionDataTypeCode.Null);

		#endregion
	}

}
