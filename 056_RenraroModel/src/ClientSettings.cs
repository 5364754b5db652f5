/*
 * Keeps a user's client-side layout settings in one object. Grid display settings are reached
 * through a GridClientSettingsPointer, and separate name-keyed storages hold popup sizes, form
 * rectangles and scene selector state. A pointer of Kind Scene is resolved through Sections to a
 * section, a scene and its left or right side; any other Kind is resolved through SRDGrids by
 * FeatureID. Resolution creates every missing section, scene, side or feature entry on the way, so
 * even a read through a pointer can add empty entries. The line height, image size, file name and
 * language Assign methods only change a grid that already exists at the pointer, and
 * AssignGridSettingsToPointer is the one that puts a grid there.
 */
using Renraro.Localization;
using Renraro.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace Renraro.Model
{
    public static class ClientSettingsStatic
    {
        public static Guid NoViewGroupId = Guid.Empty;
        public static string RTFControlFormName = "RTFControlForm";
    }

    /// <summary>
    /// Fallback grid values that CreateGridClientSettings applies when the SmallLineHeight flag is
    /// absent. Only LineHeight and ImageDisplaySize are read there, because the file-name setting
    /// is decided by the flags alone.
    /// </summary>
    public static class ClientSettingsDefaults
    {
        public static LineHeight LineHeight = LineHeight.SingleLine;
        public static ImageDisplaySize ImageDisplaySize = ImageDisplaySize.Icon;
        public static ImageDisplayFileNames ImageDisplayFileNames = ImageDisplayFileNames.DoNotShowFileNames;
    }
    public class ClientSettings
    {
        #region Public Properties
        public SectionsClientSettings Sections { get; set; }
        public JobClientSettings JobSettings { get; set; }
        public SRDGridsClientSettings SRDGrids { get; set; }
        public GeneralClientSettings GeneralClientSettings { get; set; }
        public ItemEditorClientSettings ItemEditorSettings { get; set; }
        public ImageAdvancedSaveAsClientSettings ImageAdvancedSaveAsSettings { get; set; }
        public SettingStorage<PopupControlStorageSetting> PopupControlsSettings { get; set; }
        public SettingStorage<FormStorageSetting> FormsSettings { get; set; }
        public SettingStorage<SceneSelectorStorageSetting> SceneSelectorSettings { get; set; }
        #endregion Public Properties
        #region Constructor
        public ClientSettings()
        {
            initialize();
        }

        /// <summary>
        /// Used by constructor or when clearing the settings
        /// </summary>
        private void initialize()
        {
            // Every one of the nine properties gets a new empty instance, so a fresh object has no
            // null container. The helpers below still re-create Sections, SectionList, SRDGrids
            // and SRDFeatureList when they are null, because the public setters can put null back.
            GeneralClientSettings = new GeneralClientSettings();
            Sections = new SectionsClientSettings();
            JobSettings = new JobClientSettings();
            SRDGrids = new SRDGridsClientSettings();
            ItemEditorSettings = new ItemEditorClientSettings();
            PopupControlsSettings = new SettingStorage<PopupControlStorageSetting>();
            FormsSettings = new SettingStorage<FormStorageSetting>();
            SceneSelectorSettings = new SettingStorage<SceneSelectorStorageSetting>();
            ImageAdvancedSaveAsSettings =new ImageAdvancedSaveAsClientSettings();
        }

        /// <summary>
        /// Create a new GridClientSettings object
        /// </summary>
        /// <param name="language"></param>
        /// <param name="gridClientSettingsInitEnum"></param>
        /// <returns></returns>
        public static GridClientSettings CreateGridClientSettings(String language, GridClientSettingsInitEnum gridClientSettingsInitEnum)
        {
            // The flags choose the values. For example, SmallLineHeight |
            // FileNamesShowInSeparateRow gives LineHeight.Small, ImageDisplaySize.SmallImage and
            // ShowFileNames, while no flags gives the defaults SingleLine and Icon with
            // DoNotShowFileNames.
            var gridClientSetting = new GridClientSettings(language);
            if (gridClientSettingsInitEnum.HasFlagFast(GridClientSettingsInitEnum.SmallLineHeight))
            {
                gridClientSetting.LineHeight = LineHeight.Small;
                gridClientSetting.ImageDisplaySize = ImageDisplaySize.SmallImage;
            }
            else
            {
                gridClientSetting.LineHeight = ClientSettingsDefaults.LineHeight;
                gridClientSetting.ImageDisplaySize = ClientSettingsDefaults.ImageDisplaySize;
            }
            // Either file-name flag on its own turns names on. Both flags map to the same
            // ShowFileNames value, so the grid settings keep no record of which one was given.
            var imageDisplayFileNameShowSupplied = gridClientSettingsInitEnum.HasFlagFast(GridClientSettingsInitEnum.FileNamesShowSupplied);
            var imageDisplayFileNameShowInSeparateRow = gridClientSettingsInitEnum.HasFlagFast(GridClientSettingsInitEnum.FileNamesShowInSeparateRow);
            gridClientSetting.ImageDisplayFileNames = imageDisplayFileNameShowSupplied || imageDisplayFileNameShowInSeparateRow ?
                            ImageDisplayFileNames.ShowFileNames : ImageDisplayFileNames.DoNotShowFileNames;
            return gridClientSetting;
        }


        /// <summary>
        /// Get the grid settings from the pointer
        /// </summary>
        /// <param name="pointer"></param>
        /// <returns></returns>
        public GridClientSettings GetGridSettingsFromPointer(GridClientSettingsPointer pointer)
        {
            // Goes through the creating lookup, so asking for a grid on an unknown scene side or
            // feature adds empty entries for it. fixIssuesWithGridSettings runs on every non-null
            // grid returned here, and a null grid is returned unchanged.
            var grid = getGridFromPointer(pointer);
            grid?.fixIssuesWithGridSettings();
            return grid;
        }

        /// <summary>
        /// assign GridSettings to GridClientSettingsPointer
        /// </summary>
        /// <param name="pointer"></param>
        /// <param name="gridClientSettings"></param>
        public void AssignGridSettingsToPointer(GridClientSettingsPointer pointer, GridClientSettings gridClientSettings)
        {
            // The pointer must be non-null, because its Kind is read before any helper's null
            // check. The given grid object is stored by reference and replaces whatever grid the
            // side or feature held.
            if (pointer.Kind == PointerKind.Scene)
            {
                var sSide = getOrCreateSSideFromScene(pointer);
                sSide.Grid = gridClientSettings;
            }
            else
            {
                var sr = getOrCreateSRDFeatureFromFeatureId(pointer.FeatureID);
                sr.Grid = gridClientSettings;
            }
        }

        /// <summary>
        /// Assign LineHeight to the GridClientSettings
        /// </summary>
        /// <param name="pointer"></param>
        /// <param name="lineHeight"></param>
        public void AssignLineHeightToGridOnScene(GridClientSettingsPointer pointer, LineHeight lineHeight)
        {
            // Like the three Assign methods after it, this only updates a grid that already exists
            // at the pointer. When the side or feature has no grid, or the pointer is null,
            // nothing is stored, though the lookup has still created any missing path entries.
            var gridSetting = getGridFromPointer(pointer);
            gridSetting?.SetLineHeight(lineHeight);
        }

        /// <summary>
        /// Assign ImageDisplaySize to the GridClientSettings
        /// </summary>
        /// <param name="pointer"></param>
        /// <param name="imageDisplaySize"></param>
        public void AssignImageDisplaySizeToGridOnScene(GridClientSettingsPointer pointer, ImageDisplaySize imageDisplaySize)
        {
            var gridSetting = getGridFromPointer(pointer);
            gridSetting?.SetImageDisplaySize(imageDisplaySize);
        }

        /// <summary>
        /// Assign ImageDisplayFileNames to the GridClientSettings
        /// </summary>
        /// <param name="pointer"></param>
        /// <param name="imageDisplayFilesNames"></param>
        public void AssignImageDisplayFileNamesToGridOnScene(GridClientSettingsPointer pointer, ImageDisplayFileNames imageDisplayFilesNames)
        {
            var gridSetting = getGridFromPointer(pointer);
            gridSetting?.SetImageDisplayFileNames(imageDisplayFilesNames);
        }

        /// <summary>
        /// Assign Languages to the GridClientSettings
        /// </summary>
        /// <param name="pointer"></param>
        /// <param name="languages"></param>
        /// <param name="showSelectableLanguages"></param>
        public void AssignLanguagesToGridOnScene(GridClientSettingsPointer pointer, DistinctList<String> languages, bool showSelectableLanguages = false)
        {
            var gridSetting = getGridFromPointer(pointer);
            // showSelectableLanguages defaults to false and is passed straight to SetLanguages
            // together with the list.
            gridSetting?.SetLanguages(languages, showSelectableLanguages);
        }

        /// <summary>
        /// Helper method to get or create settings
        /// </summary>
        /// <param name="pointer"></param>
        /// <returns></returns>
        private SceneSideClientSettings getOrCreateSSideFromScene(GridClientSettingsPointer pointer)
        {
            // Returns null for a null pointer, which getGridFromScene then turns into a null grid.
            if (pointer == null)
                return null;

            // Re-creates the containers if a caller has set them to null, so the lookups below
            // never dereference a null list.
            if (this.Sections == null)
                this.Sections = new SectionsClientSettings();
            if (this.Sections.SectionList == null)
                this.Sections.SectionList = new List<SectionClientSettings>();

            // Missing section and scene entries are created with the pointer's ids and added. A
            // second call with the same pointer therefore finds them instead of adding duplicates.
            var sectionSetting = this.Sections.SectionById(pointer.SectionId);
            if (sectionSetting == null)
            {
                sectionSetting = new SectionClientSettings(pointer.SectionId);
                this.Sections.AddSection(sectionSetting);
            }

            var sceneSetting = sectionSetting.SceneById(pointer.SceneId);
            if (sceneSetting == null)
            {
                sceneSetting = new SceneClientSettings(pointer.SceneId);
                sectionSetting.AddScene(sceneSetting);
            }

            // Any side value other than LeftHandSide selects the right-hand side.
            var sSideSetting = pointer.SceneSide == SceneSide.LeftHandSide ? sceneSetting.LeftHandSide : sceneSetting.RightHandSide;
            // A new empty side is stored through SetSide under the pointer's own SceneSide value,
            // so the next lookup returns this same object.
            if (sSideSetting == null)
            {
                sSideSetting = new SceneSideClientSettings();
                sceneSetting.SetSide(sSideSetting, pointer.SceneSide);
            }
            return sSideSetting;
        }

        /// <summary>
        /// Helper function to get the grid
        /// </summary>
        /// <param name="pointer"></param>
        /// <returns></returns>
        private GridClientSettings getGridFromPointer(GridClientSettingsPointer pointer)
        {
            if (pointer == null)
                return null;

            // Kind Scene uses the section, scene and side ids; every other Kind uses only
            // FeatureID.
            return pointer.Kind == PointerKind.Scene ? getGridFromScene(pointer) : getGridFromFeatureID(pointer.FeatureID);
        }

        /// <summary>
        /// Gets the grid settings on side of scene
        /// </summary>
        /// <param name="pointer"></param>
        /// <returns></returns>
        private GridClientSettings getGridFromScene(GridClientSettingsPointer pointer)
        {
            // The side is created if absent, but its Grid is returned as found, which may be null.
            var sceneSideClientSetting = getOrCreateSSideFromScene(pointer);
            return sceneSideClientSetting?.Grid;
        }

        /// <summary>
        /// Gets or creates a SRDFeatureClientSettings from a given feature id
        /// </summary>
        /// <param name="featureId"></param>
        /// <returns></returns>
        private SSRDFeatureClientSettings getOrCreateSRDFeatureFromFeatureId(int featureId)
        {
            // Same null repair as for Sections: the container and its list are rebuilt if missing.
            // A feature entry is created and added when FeatureID has none, so this helper never
            // returns null.
            if (this.SRDGrids == null)
                this.SRDGrids = new SRDGridsClientSettings();

            if (this.SRDGrids.SRDFeatureList == null)
                this.SRDGrids.SRDFeatureList = new List<SSRDFeatureClientSettings>();

            var SRDSetting = SRDGrids.SRDFeatureByID(featureId);
            if (SRDSetting == null)
            {
                SRDSetting = new SSRDFeatureClientSettings(featureId);
                this.SRDGrids.AddSRDFeature(SRDSetting);
            }
            return SRDSetting;
        }

        /// <summary>
        /// get the grid setting based on the featureId
        /// </summary>
        /// <param name="featureId"></param>
        /// <returns></returns>
        private GridClientSettings getGridFromFeatureID(int featureId)
        {
            // The helper always returns an entry, so it is dereferenced directly; the Grid that
            // entry carries can still be null.
            return getOrCreateSRDFeatureFromFeatureId(featureId).Grid;
        }

        /// <summary>
        /// Adds or updates a popup control settings
        /// </summary>
        /// <param name="featureName"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void AddOrUpdatePopupControlSetting(String featureName, int width, int height)
        {
            // A new setting object is built from the name and size on every call and handed to the
            // storage's AddOrUpdateSetting.
            var popupSettings = new PopupControlStorageSetting(featureName, width, height);
            PopupControlsSettings.AddOrUpdateSetting(popupSettings);
        }

        /// <summary>
        /// Adds or updates a popup control settings
        /// </summary>
        /// <param name="featureName"></param>
        /// <param name="size"></param>
        public void AddOrUpdatePopupControlSetting(String featureName, Size size)
        {
            // Splits the Size into width and height, so both overloads go through the same storage
            // call.
            AddOrUpdatePopupControlSetting(featureName, size.Width, size.Height);
        }

        /// <summary>
        /// Get popup control settings
        /// </summary>
        /// <param name="featureName"></param>
        public PopupControlStorageSetting GetPopupControlSetting(String featureName)
        {
            return PopupControlsSettings.GetSetting(featureName);
        }

        /// <summary>
        /// Get form settings
        /// <param name="formName"></param>
        /// </summary>
        public FormStorageSetting GetFormSetting(String formName)
        {
            return FormsSettings.GetSetting(formName);
        }

        /// <summary>
        /// Adds or updates form settings
        /// </summary>
        /// <param name="formName"></param>
        /// <param name="rectangle"></param>
        public void AddOrUpdateFormSetting(String formName, Rectangle rectangle)
        {
            // The whole rectangle, position and size, is kept per form name in a newly built
            // setting object.
            var formSettings = new FormStorageSetting(formName, rectangle);
            FormsSettings.AddOrUpdateSetting(formSettings);
        }

        /// <summary>
        /// Get scene selector settings
        /// <param name="featureName"></param>
        /// </summary>
        public SceneSelectorStorageSetting GetSceneSelectorSetting(String featureName)
        {
            return SceneSelectorSettings.GetSetting(featureName);
        }

        /// <summary>
        /// Adds or updates scene selector settings
        /// </summary>
        /// <param name="featureName"></param>
        /// <param name="categorizerOpen"></param>
        public void AddOrUpdateSceneSelectorSetting(String featureName, bool categorizerOpen)
        {
            // Stores whether the categorizer is open, per feature name.
            var sceneSelectorSettings = new SceneSelectorStorageSetting(featureName, categorizerOpen);
            SceneSelectorSettings.AddOrUpdateSetting(sceneSelectorSettings);
        }
        #endregion Constructor
    }
}
