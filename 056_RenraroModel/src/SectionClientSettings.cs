/*
 * Pairs a section id with its scenes container. The container is created on the first AddScene,
 * and SceneById returns null until then.
 */
using System;

namespace Renraro.Model
{
    public class SectionClientSettings
    {
        #region Properties

        public Guid Id { get; set; }
        public ScenesClientSettings Scenes { get; set; }

        #endregion Properties

        public SectionClientSettings(Guid sectionId)
        {
            Id = sectionId;
        }

        public SectionClientSettings()
        {

        }

        public SceneClientSettings SceneById(Guid sceneGuid)
        {
            // Null when no scenes were added or none has this id.
            return Scenes?.SceneById(sceneGuid);
        }

        public void AddScene(SceneClientSettings sceneClientSettings)
        {
            if (Scenes == null)
            {
                Scenes = new ScenesClientSettings();
            }

            Scenes.AddScene(sceneClientSettings);
        }
    }
}
