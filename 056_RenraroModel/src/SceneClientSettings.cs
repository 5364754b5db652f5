/*
 * Holds a scene id and optional settings for the scene's left and right sides, read from and
 * written to the Id, LeftHandSide and RightHandSide children. SideBySceneSide and SetSide map a
 * SceneSide value to one of the two properties.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
namespace Renraro.Model
{
    public class SceneClientSettings
    {
        #region Properties

        public Guid Id { get; set; }
        public SceneSideClientSettings LeftHandSide { get; set; }
        public SceneSideClientSettings RightHandSide { get; set; }

        #endregion Properties

        public SceneClientSettings()
        {

        }

        public SceneClientSettings(XElement sceneElement)
        {
            // The Id child must be present and hold GUID text. Otherwise .Value throws
            // NullReferenceException, or the Guid constructor throws FormatException.
            Id = new Guid(sceneElement.Element("Id").Value);

            var sideElement = sceneElement.Element("LeftHandSide");
            LeftHandSide = sideElement != null ? new SceneSideClientSettings(sideElement) : null;

            sideElement = sceneElement.Element("RightHandSide");
            RightHandSide = sideElement != null ? new SceneSideClientSettings(sideElement) : null;
        }

        public SceneClientSettings(Guid sceneGuid)
        {
            Id = sceneGuid;
        }

        public IEnumerable<XElement> ToXml()
        {
            // Null entries for absent sides are ignored as XElement content, so those elements are
            // omitted and read back as null. A side whose ToXml returns null is written as an
            // empty element and reads back as a side with no Grid.
            var element = new List<XElement>()
            {
                new XElement("Id",this.Id),
                LeftHandSide != null ? new XElement("LeftHandSide" , LeftHandSide.ToXml()) : null,
                RightHandSide != null ? new XElement("RightHandSide" , RightHandSide.ToXml()) : null,
            };

            return element;
        }

        public SceneSideClientSettings SideBySceneSide(SceneSide sceneSide)
        {
            switch (sceneSide)
            {
                case SceneSide.LeftHandSide: return LeftHandSide;
                case SceneSide.RightHandSide: return RightHandSide;
            }


            // Any SceneSide value other than the two handled above falls back to the right-hand
            // side.
            return RightHandSide;
        }

        public void SetSide(SceneSideClientSettings side,  SceneSide sceneSide)
        {
            // Any other value leaves both sides unchanged.
            switch (sceneSide)
            {
                case SceneSide.LeftHandSide:
                    LeftHandSide = side;
                    break;

                case SceneSide.RightHandSide:
                    RightHandSide = side;
                    break;
            }

        }

    }
}
