/*
 * Holds a set of delegates, each marshalled as a native function pointer, which the constructor
 * binds to static methods of IG, IGLoader, IGDate and IGException.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue.Internal
{
	internal struct IGDelegates
	{

		#region all delegates used

		[MarshalAs(UnmanagedType.FunctionPtr)]
		public IG.Dec				DecWrapper;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public IG.Dec				SecDecWrapper;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public IGLoader.Done		DoneWrapper;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public IG.TrackReadCall		TrackReadCallWrapper;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public IGDate.DatePro		DateProWrapper;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ErrorMessageCall		GetErrorMessage;

		#endregion

		/// <summary>
		/// The bool argument is never read; calling this constructor fills every field.
		/// </summary>
		public IGDelegates(bool unused)
		{
			DecWrapper = new IG.Dec(IG.Functions.Decode);
			// Left null, unlike the other five fields.
			SecDecWrapper = null;
			DoneWrapper = IGLoader.CallDone;
			TrackReadCallWrapper = new IG.TrackReadCall(IG.Functions.TrackRead);
			DateProWrapper = IGDate.CallDatePro;
			GetErrorMessage = IGException.GetErrorMessage;
		}

	}
}
