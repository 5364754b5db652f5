/*
 * Keeps a list of scene settings read from Scene children, finds a scene by id, and creates the
 * list on the first AddScene when none exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
namespace Renraro.Model
{
    public class ScenesClientSettings
    {
        #region Properties

        public List<SceneClientSettings> SceneList { get; set; }

        #endregion Properties

        public ScenesClientSettings()
        {
        }

        public ScenesClientSettings(XElement scenesElement)
        {
            // Elements returns an empty sequence rather than null, so XML input always leaves
            // SceneList set, possibly to an empty list.
            SceneList = scenesElement.Elements("Scene")?.Select(e => new SceneClientSettings(e)).ToList();
        }

        public IEnumerable<XElement> ToXml()
        {
            // Returns null when SceneList was never set.
            return SceneList?.Select(s => new XElement("Scene", s.ToXml()));
        }

        public SceneClientSettings SceneById(Guid sceneGuid)
        {
            // Returns the first scene with a matching id, so a later duplicate is never found.
            // Returns null when there is no match or no list.
            return SceneList?.FirstOrDefault(s => s.Id == sceneGuid);
        }

        public void AddScene(SceneClientSettings scene)
        {
            if (SceneList == null)
            {
                SceneList = new List<SceneClientSettings>();
            }

            SceneList.Add(scene);
        }
    }
}
