/*
 * Exception that gathers several exceptions into one list: internal code adds to it with
 * AddException and callers read it with GetExceptions. The base message is passed as null, so
 * Exception supplies its default text.
 */
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;
using System.Security;

namespace WebAlvetor.TaskGarden {
	[Serializable]
	sealed class CollectiveException : Exception {
		/// <summary>
		/// Starts empty, so GetExceptions returns an empty list rather than null when nothing was
		/// added.
		/// </summary>
		private List<Exception> mExceptions = new ();
		public CollectiveException() : this(null) {
		}

		public CollectiveException(Exception innerException) : base(null, innerException) {
		}

		[Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
		protected CollectiveException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}

		/// <summary>
		/// Returns the live list, not a copy, so later additions appear in it.
		/// </summary>
		public IList<Exception> GetExceptions() {
			return mExceptions;
		}

		internal void AddException(Exception inException) {
			mExceptions.Add(inException);
		}

		[SecurityCritical]
		[Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
		}
	}
}
