/*
 * Wraps a window-station handle so that it is closed through WindowStation.CloseWindowStation when
 * released; zero and -1 count as invalid handles.
 */
using System;
using Microsoft.Win32.SafeHandles;
namespace WebAlvetor.TaskGarden.Windows
{
	class SafeWindowStationHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		/// <summary>
		/// Starts with a zero (invalid) handle owned by this wrapper.
		/// </summary>
		public SafeWindowStationHandle() : this(IntPtr.Zero, true) { }
		public SafeWindowStationHandle(IntPtr handle, bool ownsHandle)
			: base(ownsHandle)
		{
			SetHandle(handle);
		}
		protected override bool ReleaseHandle()
		{
			return WindowStation.CloseWindowStation(handle);
		}
	}
}
