/*
 * Event data that carries the file collection a filter handler may change in place; the
 * parameterless constructor leaves it null.
 */
using System;
using ImageStoreNET.Developer.Core;

namespace ImageStoreNET.Developer.Filters
{
	public class IVFileFilterEventArgs : EventArgs
	{
		private IVFileDataCollection _files = null;

		public IVFileFilterEventArgs() : this(null)
		{}

		public IVFileFilterEventArgs(IVFileDataCollection files)
		{
			_files = files;
		}

		public IVFileDataCollection Files
		{
			get { return _files; }
		}
	}
}
