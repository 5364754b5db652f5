/*
 * Describes one node of a configuration tree: its parent, a referenced id, a sort order, a node
 * type, its choices and a caption. The two constructors differ only in whether they set ID.
 */
namespace Renraro.Model
{
    public class Config
    {
        public int ID { get; set; }
        public int ParentID { get; set; }
        public int RefID { get; set; }
        public int Order { get; set; }
        public CConfigNodeType NodeType { get; set; }
        public ConfigChoice Choices { get; set; }
        public string ItemCaption { get; set; }

        /// <summary>
        /// Leaves ID at its default of 0; the other constructor is needed when the ID is already
        /// known.
        /// </summary>
        public Config(int parentId, CConfigNodeType nodeType, int refId, int order, string itemCaption, ConfigChoice choice)
        {
            this.ParentID = parentId;
            this.NodeType = nodeType;
            this.RefID = refId;
            this.Order = order;
            this.ItemCaption = itemCaption;
            this.Choices = choice;
        }

        /// <summary>
        /// Sets every property, including ID.
        /// </summary>
        public Config(int id, int parentId, CConfigNodeType nodeType, int refId, int order, string itemCaption, ConfigChoice choice)
        {
            this.ID = id;
            this.ParentID = parentId;
            this.NodeType = nodeType;
            this.RefID = refId;
            this.Order = order;
            this.ItemCaption = itemCaption;
            this.Choices = choice;
        }
    }
}
