using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// Settings class, which stores settings for grids.
    /// As you can se below, the GridClientSettings class SHOULD handle all grid-settings to ensure consistency across all grids
    /// This class should always be used instead of generating settings locally
    /// </summary>
    public class GridClientSettings : ICloneable
    {
        public LanguagesClientSettings Languages { get; set; } = new LanguagesClientSettings();
        public LineHeight LineHeight { get; set; } = ClientSettingsDefaults.LineHeight;
        public ImageDisplaySize ImageDisplaySize { get; set; } = ClientSettingsDefaults.ImageDisplaySize;
        public ImageDisplayFileNames ImageDisplayFileNames { get; set; } = ClientSettingsDefaults.ImageDisplayFileNames;

        /// <summary>
        /// Resets the settings to their default values
        /// </summary>
        public GridClientSettings()
        {
            resetToDefaults(null);
        }

        public GridClientSettings(string language)
        {
            resetToDefaults(language);
        }

        /// <summary>
        /// Rehydrates a new object from the XML inside the client settings.
        /// </summary>
        public GridClientSettings(XElement gridElement)
        {
            // Each enum is set only when its element parses; otherwise the property initializer
            // default stays. A null gridElement leaves every default and an empty language list.
            if (Enum.TryParse(gridElement?.Element("LineHeight")?.Value, out LineHeight lineHeight))
            {
                LineHeight = lineHeight;
            }

            if (Enum.TryParse(gridElement?.Element("ImageDisplaySize")?.Value, out ImageDisplaySize imageDisplaySize))
            {
                ImageDisplaySize = imageDisplaySize;
            }

            if (Enum.TryParse(gridElement?.Element("ImageDisplayFileNames")?.Value, out ImageDisplayFileNames imageDisplayFileNames))
            {
                ImageDisplayFileNames = imageDisplayFileNames;
            }

            Languages = new LanguagesClientSettings(gridElement?.Element("Languages"));
        }

        /// <summary>
        /// Returns the object persistable as XML. Creates elements representing the object.
        /// </summary>
        public IEnumerable<XElement> ToXml()
        {
            var gridSettings = new List<XElement>();
            gridSettings.Add(new XElement("LineHeight", LineHeight));
            gridSettings.Add(new XElement("ImageDisplaySize", ImageDisplaySize));
            gridSettings.Add(new XElement("ImageDisplayFileNames", ImageDisplayFileNames));
            // The Languages element is written only when there is at least one language, so the
            // ShowSelectableLanguages flag is lost whenever the list is empty.
            if (Languages?.LanguageList?.Count() > 0)
            {
                gridSettings.Add(Languages.ToXml());
            }

            return gridSettings;
        }

        /// <summary>
        /// A null or empty list sets Languages to null rather than to an empty settings object, so
        /// callers must expect Languages to be null afterwards.
        /// </summary>
        public void SetLanguages(DistinctList<string> languages, bool showSelectableLanguages)
        {
            if (languages == null || languages.Count == 0)
            {
                Languages = null;
                return;
            }

            Languages = new LanguagesClientSettings();
            Languages.SetLanguages(languages, showSelectableLanguages);
        }

        public void SetLineHeight(LineHeight lineHeight)
        {
            LineHeight = lineHeight;
        }

        public void SetImageDisplaySize(ImageDisplaySize imageDisplaySize)
        {
            ImageDisplaySize = imageDisplaySize;
        }

        public void SetImageDisplayFileNames(ImageDisplayFileNames imageDisplayFileNames)
        {
            ImageDisplayFileNames = imageDisplayFileNames;
        }

        private void resetToDefaults(string language)
        {
            LineHeight = ClientSettingsDefaults.LineHeight;
            ImageDisplaySize = ClientSettingsDefaults.ImageDisplaySize;
            ImageDisplayFileNames = ClientSettingsDefaults.ImageDisplayFileNames;
            // With a language, the list starts as that single language and selectable languages
            // are hidden.
            if (language != null)
            {
                Languages = new LanguagesClientSettings(new DistinctList<string>(language), false);
            }
            else
            {
                Languages = new LanguagesClientSettings();
            }
        }

   

        /// <summary>
        /// Makes a clone of the instance
        /// </summary>
        public object Clone()
        {
            // Using the XMLized version to clone.
            return new GridClientSettings(new XElement("Grid", ToXml()));
        }

        /// <summary>
        /// The clone goes through an XML round trip, so it carries only what ToXml writes and
        /// shares no references with this instance.
        /// </summary>
        public GridClientSettings CloneSGrid()
        {
            return Clone() as GridClientSettings;
        }

        public void fixIssuesWithGridSettings()
        {

        }

    }

    /// <summary>
    /// Either a scene IF the kind is an ordinaly scene-display,
    /// or feature id if the kind is SrdFeature
    ///
    /// Used when initiating saving the dislay
    /// </summary>
    public class GridClientSettingsPointer
	{

		public readonly PointerKind Kind;
		public readonly Guid SectionId;
		public readonly Guid SceneId;
		public readonly SceneSide SceneSide;
		public readonly int FeatureID;

        /// <summary>
        /// Scene pointers leave FeatureID at 0; feature pointers leave the Guids empty and
        /// SceneSide at its default, so read fields by Kind.
        /// </summary>
        public GridClientSettingsPointer(Guid sectionId, Guid sceneId, SceneSide sceneSide)
		{
			Kind = PointerKind.Scene;
			SectionId = sectionId;
			SceneId = sceneId;
			SceneSide = sceneSide;
		}

		public GridClientSettingsPointer(int srdfeatureId)
		{
			Kind = PointerKind.SRDFeature;
			FeatureID = srdfeatureId;

		}
	}
}
