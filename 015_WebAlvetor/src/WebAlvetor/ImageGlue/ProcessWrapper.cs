/*
 * Wraps a Process and exposes its standard input, output and error streams and its id. Dispose
 * disposes the process, Flush closes it, Rewind kills it and Reset closes its standard input.
 * Rewind and Reset run their action through ApartmentRunner.Run with ApartmentState.Unknown and
 * the ownsProcess flag given at construction.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Diagnostics;
using WebAlvetor.Utilities;
using WebAlvetor.ImageGlue.Utilities;
using WebAlvetor.ImageGlue.Filters;
using WebAlvetor.ImageGlue.Documents;
using WebAlvetor.ImageGlue.Formats;
using WebAlvetor.ImageGlue.Encrypt;
using WebAlvetor.ImageGlue.Internal.Trim;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ImageGlue.OCR;
using WebAlvetor.ImageGlue.Errors;
using WebAlvetor.ImageGlue.Constants;
using WebAlvetor.ImageGlue.Resources;
using WebAlvetor.ImageGlue.Extensions;
using WebAlvetor.ImageGlue.ExceptionHandling;
using WebAlvetor.ImageGlue.ParameterCheck;
using System.Diagnostics;
using System.Threading;
#pragma warning disable 419
#pragma warning disable 1574
#pragma warning disable 1584
#pragma warning disable 1591
#pragma warning disable 659
#pragma warning disable 1658
#pragma warning disable 162
#pragma warning disable 429

namespace WebAlvetor.ImageGlue
{
	using System;
	using System.Diagnostics;
	using WebAlvetor.ImageGlue.Internal;

	internal partial class ProcessWrapper : IDocumentStreams, IDisposable
	{
		protected readonly Process process;
		protected readonly bool ownsProcess;
	
		public ProcessWrapper(
			Process process,
			bool ownsProcess = true)
		{
			this.process = process;
			this.ownsProcess = ownsProcess;
		}
	
		public StreamWriter OpenWriter()
		{
			return this.process.StandardInput;
		}
	
		public StreamReader OpenReader()
		{
			return this.process.StandardOutput;
		}
	
		public StreamReader OpenBufferedReader()
		{
			return this.process.StandardError;
		}
	
		/// <summary>
		/// Returns the operating system id of the wrapped process.
		/// </summary>
		public int GetPageCount()
		{
			return this.process.Id;
		}
	
		private bool HasExited()
		{
			return this.process.HasExited;
		}
	
		private IntPtr GetHandle()
		{
			return this.process.Handle;
		}
	
		public int GetPosition()
		{
			uint result = 0;
			NativeLoader.amde(__n8dc4dc9cbfeda7829a6d2e32(), out result);
			return (int)result;
		}
	
		public void Dispose()
		{
			// Copying the field to a local and testing it for null makes Dispose and Flush do
			// nothing when the wrapper holds a null process.
			Process obj = this.process;
			if (obj != null)
			{
				obj.Dispose();
			}
		}
	
		public void Flush()
		{
			Process obj = this.process;
			if (obj == null)
			{
				return;
			}
			obj.Close();
		}
	
		public virtual void Rewind()
		{
			ApartmentRunner.Run(new Action(this.process.Kill), ApartmentState.Unknown, this.ownsProcess);
		}
	
		public virtual void Reset()
		{
			// StandardInput is read when the delegate is created, on the calling thread, before
			// ApartmentRunner.Run is called.
			ApartmentRunner.Run(new Action(this.process.StandardInput.Close), ApartmentState.Unknown, this.ownsProcess);
		}
	}
}
