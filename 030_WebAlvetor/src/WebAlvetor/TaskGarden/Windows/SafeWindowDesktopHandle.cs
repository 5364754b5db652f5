using System;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using System.Security;
using System.Security.Policy;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;

namespace WebAlvetor.TaskGarden.Windows
{
	/// <summary>
	/// Zero and −1 both count as invalid. ReleaseHandle therefore runs only for a real desktop
	/// handle, and only if ownsHandle was true.
	/// </summary>
	internal class SafeWindowDesktopHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		/// <summary>Creates a SafeWindowDesktopHandle instance.</summary>
		public SafeWindowDesktopHandle() : this( IntPtr.Zero, true )
		{
		}

		/// <summary>Creates a SafeWindowDesktopHandle instance.</summary>
		/// <param name="handle">The value of the native handle.</param>
		public SafeWindowDesktopHandle( IntPtr handle, bool ownsHandle ) : base( ownsHandle )
		{
			SetHandle( handle );
		}

		/// <summary>Closes the native handle.</summary>
		protected override bool ReleaseHandle()
		{
			// CloseDesktop's result becomes the release result; false reports to the runtime that
			// the close failed.
			return WindowDesktop.CloseDesktop( handle );
		}
	}
}
