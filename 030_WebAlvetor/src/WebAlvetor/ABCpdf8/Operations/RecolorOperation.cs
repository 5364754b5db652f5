using System;
using System.ComponentModel;
using System.Collections.Generic;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Operations;

namespace WebAlvetor.ABCpdf8.Operations
{
	/// <summary>
	///		<para>Operation to recolor pages in a document.</para>
	/// </summary>
	[Description("Operation to recolor pages in a document."), Category("Component")]
	internal sealed class RecolorOperation : Operation
	{
		private ColorSpace	_destSpace;
		/// <summary>
		/// Annotations are recolored unless a caller turns this off.
		/// </summary>
		private bool		_convertAnnotations = true;

		/// <summary>
		///		<para>RecolorOperation constructor.</para>
		/// </summary>
		[Description("RecolorOperation constructor."), Category("Settings")]
		public RecolorOperation()
		{
		}

		/// <remarks>
		///		If set, annotations belonging to the converted pages will also be recolored. Default is true.
		/// </remarks>
		/// <summary>
		///		<para>Gets or sets a value indicating whether annotations are to be recolored.</para>
		/// </summary>
		[Category("Settings"), Description("Gets or sets a value indicating whether annotations are to be recolored.")]
		public bool ConvertAnnotations
		{
			set
			{
				_convertAnnotations = value;
			}
			get
			{
				return _convertAnnotations;
			}
		}

		/// <remarks>
		///		This property must be set.
		/// </remarks>
		/// <summary>
		///		<para>Gets or sets the destination ColorSpace.</para>
		/// </summary>
		[Category("Settings"), Description("Gets or sets the destination ColorSpace.")]
		public ColorSpace DestinationColorSpace
		{
			set
			{
				_destSpace = value;
			}
			get
			{
				return _destSpace;
			}
		}

		/// <remarks>
		///		Recolors all pages in the supplied document.
		/// </remarks>
		/// <param name="doc">doc the Doc containing the Pages.</param>
		/// <example>
		/// The following example recolors a PDF to greyscale:
		/// <code>
		///		Doc theDoc = new Doc();
		///		theDoc.Read("input.pdf");
		///		RecolorOperation theOperation = new RecolorOperation();
		///		theOperation.DestinationColorSpace = new DeviceGray();
		///		theOperation.Recolor(theDoc);
		///		theDoc.Save("output.pdf");
		///		theDoc.Clear();
		/// </code>
		/// </example>
		/// <summary>
		///		<para>Recolors a document.</para>
		/// </summary>
		[Category("Operation"), Description("Recolors a document.")]
		public void Recolor(Doc doc)
		{
			Recolor(doc.ObjectSoup.Catalog.Pages);
		}

		/// <remarks>
		///		Recolors the supplied page.
		/// </remarks>
		/// <param name="page">page the Page to recolor.</param>
		/// <summary>
		///		<para>Recolors a page.</para>
		/// </summary>
		[Category("Operation"), Description("Recolors a page.")]
		public void Recolor(Page page)
		{
			// Checked before any page work so that nothing is added to the soup when the call
			// cannot proceed.
			if (_destSpace == null)
			{
				throw PDFException.Create("Destination color space undefined.");
			}
			ObjectSoup soup = page.mObjects;
			if (soup == null)
			{
				throw PDFException.Create("Page does not exist within an ObjectSoup.");
			}
			// The destination color space must live in the page's soup so its ID can be passed to
			// the native call; it is added once and reused afterwards.
			if (!soup.Contains(_destSpace))
			{
				soup.Add(_destSpace);
			}
			int flags = GetFlags();
			CallbackData data = new CallbackData(this, soup);
			// The sentry wraps the callback in a delegate handed to native code through
			// dataString, so it and data must stay reachable until InvokeMethod returns.
			OperationSentry opSentry = new OperationSentry(new OperationCallbackDelegate(data.Callback));
			string dataString = opSentry.GetCallbackDataString();
			page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, _destSpace.ID, flags, dataString);
			// These KeepAlive calls come after InvokeMethod so the garbage collector cannot
			// collect the delegate, callback data or page while native code may still call back.
			opSentry.KeepAlive();
			data.KeepAlive();
			GC.KeepAlive(page);
		}

		/// <remarks>
		///		Recolors the pages referenced by the supplied Pages object.
		/// </remarks>
		/// <param name="pages">pages the Pages to recolor (Doc.ObjectSoup.Catalog.Pages).</param>
		/// <summary>
		///		<para>Recolors the pages referenced by a Pages IndirectObjects.</para>
		/// </summary>
		[Category("Operation"), Description("Recolors the pages referenced by a Pages IndirectObjects.")]
		public void Recolor(Pages pages)
		{
			if (_destSpace == null)
			{
				throw PDFException.Create("Destination color space undefined.");
			}
			// With no descendant pages nothing is done, and even a missing destination space is
			// already caught above.
			List<Page> pageList = pages.GetDescendantPageList();
			if (pageList.Count > 0)
			{
				// Every page is checked before any is recolored, so a page without a soup makes
				// the call fail without touching earlier pages.
				foreach (Page page in pageList)
				{
					if (page.mObjects == null)
					{
						throw PDFException.Create("Page does not exist within an ObjectSoup.");
					}
				}
				int flags = GetFlags();
				CallbackData data = new CallbackData(this);
				OperationSentry opSentry = new OperationSentry(new OperationCallbackDelegate(data.Callback));
				string dataString = opSentry.GetCallbackDataString();
				foreach (Page page in pageList)
				{
					ObjectSoup soup = page.mObjects;
					if (!soup.Contains(_destSpace))
					{
						soup.Add(_destSpace);
					}
					// One callback is shared by all pages, so its soup is switched to the current
					// page's soup before each native call.
					data.SetSoup(soup);
					page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, _destSpace.ID, flags, dataString);
					GC.KeepAlive(page);
				}
				// Kept alive after the loop because the same sentry and data serve every page.
				opSentry.KeepAlive();
				data.KeepAlive();
			}
		}

		private int GetFlags()
		{
			// 2 requests annotation conversion; 0 leaves annotations unchanged.
			if (!_convertAnnotations)
			{
				return 0;
			}
			return 2;
		}

	}

}
