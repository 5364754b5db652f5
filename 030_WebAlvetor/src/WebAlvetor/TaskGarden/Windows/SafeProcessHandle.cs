using System;
using System.Runtime.ConstrainedExecution;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace WebAlvetor.TaskGarden.Windows
{
	internal sealed class SafeProcessHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		#region Implicit Cast Operators
		/// <summary>
		/// Creates a non-owning wrapper, so a raw IntPtr converted this way is never closed by it.
		/// Closing it stays with whoever produced the pointer.
		/// </summary>
		public static implicit operator SafeProcessHandle( IntPtr h )
		{
			return new SafeProcessHandle( h, false );
		}
		#endregion

		#region Constructors
		/// <summary>Creates a SafeProcessHandle instance.</summary>
		public SafeProcessHandle() : this( IntPtr.Zero, true )
		{
		}

		/// <summary>Creates a SafeProcessHandle instance.</summary>
		/// <param name="handle">The value of the native handle.</param>
		public SafeProcessHandle( IntPtr handle, bool ownsHandle ) : base( ownsHandle )
		{
			SetHandle( handle );
		}
		#endregion

		#region Protected Methods
		/// <summary>Closes the native handle.</summary>
		protected override bool ReleaseHandle()
		{
			// Runs only for owned handles that are neither 0 nor −1.
			return NativeMethods.CloseHandle( handle );
		}
		#endregion
	}
}
