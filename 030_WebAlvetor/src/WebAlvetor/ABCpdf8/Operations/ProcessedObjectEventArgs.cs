using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Operations
{
	/// <summary>
	///		<para>Provides data related to an Operation which has just been performed
	///		on an IndirectObject.</para>
	/// </summary>
	[Description("Provides data related to an Operation which has just been performed on an IndirectObject."), Category("Settings")]
	internal class ProcessedObjectEventArgs : EventArgs
	{
		private IndirectObject	_obj;
		private object			_tag;
		/// <summary>
		/// Fixed at construction; there is no setter, so a handler cannot change the reported
		/// outcome.
		/// </summary>
		private bool			_successful;

		/// <summary>
		///		<para>ProcessedObjectEventArgs constructor.</para>
		/// </summary>
		[Description("ProcessedObjectEventArgs constructor."), Category("Settings")]
		public ProcessedObjectEventArgs(IndirectObject obj, bool successful)
		{
			_obj = obj;
			// Tag always starts null for each processed event, separate from any Tag set on the
			// matching processing event.
			_tag = null;
			_successful = successful;
		}

		/// <summary>
		///		<para>Gets the IndirectObject which has just been processed.</para>
		/// </summary>
		[Description("Gets the IndirectObject which has just been processed."), Category("Settings")]
		public IndirectObject Object
		{
			get
			{
				return _obj;
			}
		}

		/// <summary>
		///		<para>Gets or sets an object which can be used to save data about the event.</para>
		/// </summary>
		[Description("Gets or sets an object which can be used to save data about the event."), Category("Settings")]
		public object Tag
		{
			set
			{
				_tag = value;
			}
			get
			{
				return _tag;
			}
		}

		/// <summary>
		///		<para>Gets a value indicating whether the processing was successful.</para>
		/// </summary>
		[Description("Gets a value indicating whether the processing was successful."), Category("Settings")]
		public bool Successful
		{
			get
			{
				return _successful;
			}
		}
	}
}
