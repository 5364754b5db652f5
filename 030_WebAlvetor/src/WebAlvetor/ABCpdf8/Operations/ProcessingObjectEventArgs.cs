using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Operations
{
	/// <summary>
	///		<para>Provides data related to an Operation about to be performed on an IndirectObject.</para>
	/// </summary>
	[Description("Provides data related to an Operation about to be performed on an IndirectObject."), Category("Settings")]
	internal class ProcessingObjectEventArgs : CancelEventArgs 
	{
		/// <summary>
		/// The info may be null when the single-argument constructor is used, so readers of Info
		/// must allow for that.
		/// </summary>
		private IndirectObject _obj;
		/// <summary>
		/// Tag starts null and is never read here; it is left for the event handler to use.
		/// </summary>
		private object _tag;
		private ProcessingInfo _info;

		/// <summary>
		///		<para>ProcessingObjectEventArgs constructor.</para>
		/// </summary>
		[Description("ProcessingObjectEventArgs constructor."), Category("Settings")]
		public ProcessingObjectEventArgs(IndirectObject obj) : this(obj, null)
		{
		}

		/// <summary>
		///		<para>ProcessingObjectEventArgs constructor.</para>
		/// </summary>
		[Description("ProcessingObjectEventArgs constructor."), Category("Settings")]
		public ProcessingObjectEventArgs(IndirectObject obj, ProcessingInfo info)
		{
			// The info object is held by reference, not copied, so a handler changing Handled or
			// another settable field changes the caller's instance.
			_obj = obj;
			_info = info;
		}

		/// <summary>
		///		<para>Gets the IndirectObject to be processed.</para>
		/// </summary>
		[Description("Gets the IndirectObject to be processed."), Category("Settings")]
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
		///		<para>Gets the info relative to the operation.</para>
		/// </summary>
		[Description("Gets the info relative to the operation."), Category("Settings")]
		public ProcessingInfo Info
		{
			get
			{
				return _info;
			}
		}

	}
}
