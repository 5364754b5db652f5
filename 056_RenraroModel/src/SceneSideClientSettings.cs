/*
 * Wraps the optional grid settings for one side of a scene and reads and writes them as a Grid
 * child element.
 */
using System.Xml.Linq;

namespace Renraro.Model
{
    public class SceneSideClientSettings
    {
        #region Properties

        public GridClientSettings Grid { get; set; }

        #endregion Properties

        public SceneSideClientSettings()
        {

        }

        public SceneSideClientSettings(XElement sideElement)
        {
            var gridElement = sideElement.Element("Grid");
            Grid = gridElement != null ? new GridClientSettings(gridElement) : null;
        }

        public XElement ToXml()
        {
            // Returns null when no grid is set. SceneClientSettings then writes the side element
            // with no content.
            if (Grid == null) { return null; }

            return new XElement("Grid", Grid.ToXml());
        }

        public void SetGrid(GridClientSettings grid)
        {
            Grid = grid;
        }

    }
}
