using ImageStoreNET.Developer.Core;

namespace ImageStoreNET.Developer.Filters
{
	/// <summary>
	/// Filter class used to skip a specific number of images in the start of an
	/// image list.
	/// </summary>
	public class IVFileFilterSkipCount
	{
		private int _skipCount = 0;

		public int SkipCount
		{
			get { return _skipCount; }
			set { _skipCount = value; }
		}

		public IVFileFilterSkipCount(int skipCount)
		{
			_skipCount = skipCount;
		}

		/// <summary>
		/// Removes the first SkipCount files in place. When there are no more files than that, the
		/// whole list is emptied, so with 3 files and SkipCount 3 none remain. Zero or negative
		/// counts change nothing.
		/// </summary>
		public void Filter(object sender, IVFileFilterEventArgs e)
		{
			if (SkipCount > 0)
			{
				IVFileDataCollection files = e.Files;
				if (files.Count > SkipCount)
					files.RemoveRange(0, SkipCount);
				else
					files.Clear();
			}
		}
	}
}
