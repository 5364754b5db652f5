using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf8.SVG.Elements
{
	/// <summary>
	/// An SVG switch element - used in the model to allow chosing between
	/// one of N alternatives (based on feature support etc.)
	/// </summary>
	internal sealed class Switch : Container
	{
		/// <summary>
		/// The list of available Features for this implementation (SVG|SVG-Static
		/// plus everything SVG1.2Basic rendering supports - image|shape|text etc.)
		/// </summary>
		private static readonly string[] mAvailableFeatures = new string[]
		{
			"http://www.w3.org/Graphics/SVG/feature/1.2/#SVG",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#SVG-static",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#CoreAttribute",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#Structure",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#ConditionalProcessing",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#ConditionalProcessingAttribute",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#Image",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#Shape",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#Text",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#PaintAttribute",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#OpacityAttribute",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#GraphicsAttribute",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#Gradient",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#SolidColor",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#XlinkAttribute",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#ExternalResourcesRequiredAttribute",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#Font",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#Hyperlinking",
			"http://www.w3.org/Graphics/SVG/feature/1.2/#Extensibility"
		};

		/// <summary>
		/// The list of available Extensions for this implementation
		/// (i.e. no extensions).
		/// </summary>
		private static readonly string[] mAvailableExtensions = new string[0];

		/// <summary>
		/// The styling info for a switch.
		/// </summary>
		private AttributesLevel mLevel = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public Switch(SVGElement parent)
			:base(parent, new Container.ReparsedStyles())
		{
			Read();
		}

		/// <summary>
		/// Read my attributes, and then my children 
		/// </summary>
		public override void Read()
		{
			// The level stays pushed while the children are parsed so that they inherit the
			// switch's styling; it is popped afterwards.
			mLevel = mDoc.Attributes.ReadLevel(mReader);
			base.Read();
			mDoc.ParseContent("switch", this, mElements);
			mDoc.Attributes.ReleaseLevel();
		}

		/// <summary>
		/// Internal reparse style function. Essentially just passes the call
		/// on to ReparseStyleInternal
		/// </summary>
		protected override void ReparseStyleInternal(InheritedAttributes inherited,
			SVGElement.ReparsedStyles oldStyles)
		{
			if (mLevel != null)
			{
				// Pushed and popped under the same condition so that the level stack stays
				// balanced.
				inherited.AddLevel(mLevel);
			}
			ReparseStyleInternal(inherited, oldStyles, false);
			if (mLevel != null)
			{
				inherited.ReleaseLevel();
			}
		}

		/// <summary>
		/// Undoes the style parsing
		/// </summary>
		public override void UndoReparseStyle(SVGElement.ReparsedStyles oldStyles)
		{
			UndoReparseStyle(oldStyles, false);
		}

		/// <summary>
		/// Returns true, if this svg object isn't restricted
		/// by any conditional processing attributes, i.e.
		/// the system supports the given features, extensions,
		/// etc. - according to the spec
		/// </summary>
		private bool CheckCondition(SVGElement elem)
		{
			// A null attribute means no restriction; otherwise every comma-separated entry must
			// exactly match a listed feature, and one unknown entry rejects the element.
			if (elem.RequiredFeatures != null)
			{
				string[] features = elem.RequiredFeatures.Split(",".ToCharArray());
				for (int i = 0; i < features.Length; i++)
				{
					if (Array.IndexOf(mAvailableFeatures, features[i]) == -1)
					{
						return false;
					}
				}
			}
			// No extensions are available, so any non-null requiredExtensions rejects the element.
			if (elem.RequiredExtensions != null)
			{
				string[] extensions = elem.RequiredExtensions.Split(",".ToCharArray());
				for (int i = 0; i	 < extensions.Length; i++)
				{
					if ((extensions.Length > 0) &&
						(Array.IndexOf(mAvailableExtensions, extensions[i]) == -1))
					{
						return false;
					}
				}
			}
			if (elem.SystemLanguage != null)
			{
				string[] languages = elem.SystemLanguage.Split(",".ToCharArray());
				bool available = false;
				// Entries must equal the current culture's two-letter name exactly, so under en-GB
				// the list "en" matches but "en-US" does not.
				string current = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
				for (int i = 0; i < languages.Length; i++)
				{
					if (Array.IndexOf(languages, current) >= 0)
					{
						available = true;
						break;
					}
				}
				if (!available)
				{
					return false;
				}
			}
			// Every condition that was present passed.
			return true;
		}

		/// <summary>
		/// ToPDF - generate the PDF content for this element
		/// </summary>
		public sealed override void ToPDF(PDFContent content,
			SVGParams p, AttributesCollection attributes)
		{
			if ((attributes != null) && (mLevel != null))
			{
				attributes.AddLevel(mLevel);
			}

			// re-parse the styles
			SVGElement.ReparsedStyles repStyles = (attributes == null) ? null :
				ReparseStyle(attributes);

			// save the state
			content.SaveState();
			// Applied after SaveState so that RestoreState removes the transform too.
			if (mMatrix != null)
			{
				content.Transform(mMatrix);
			}

			// choose and draw only one child
			for (int i = 0; i < mElements.Count; i++)
			{
				SVGElement elem = mElements[i];
				// Only the first child that passes is drawn. If none passes, nothing is drawn, but
				// the state is still saved and restored.
				if (CheckCondition(elem))
				{
					elem.ToPDF(content, p, attributes);
					break ;
				}
			}

			// restore the state
			content.RestoreState();

			// undo any style reparsing
			if (repStyles != null)
			{
				UndoReparseStyle(repStyles);
			}

			// Released last, mirroring the AddLevel at the start, after the reparsed styles have
			// been undone.
			if ((attributes != null) && (mLevel != null))
			{
				attributes.ReleaseLevel();
			}
		}
	}
}
