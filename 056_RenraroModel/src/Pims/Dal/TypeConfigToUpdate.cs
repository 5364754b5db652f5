/*
 * Records one configuration entry with its node type, parent, column name, root and own reference
 * ids, and both its current and new choices. Every value is set once by the constructor and cannot
 * be changed from outside the class.
 */
using Renraro.Model;
using System;

namespace Pims.Dal
{
    public class TypeConfigToUpdate
    {
        public int ConfigID { get; private set; }
        public CConfigNodeType NodeType { get; private set; }
        public int ParentID { get; private set; }
        public String ColumnName { get; private set; }
        public int RootConfigRefID { get; private set; }
        public int ConfigRefID { get; private set; }
        public ConfigChoice CurrentChoices { get; private set; }
        public ConfigChoice NewChoice { get; private set; }

        public TypeConfigToUpdate(int configID, CConfigNodeType nodeType, int parentID, String columnName, int rootConfigRefID, int configRefID, ConfigChoice currentChoices, ConfigChoice newChoice)
        {
            this.ConfigID = configID;
            this.NodeType = nodeType;
            this.ParentID = parentID;
            this.ColumnName = columnName;
            this.RootConfigRefID = rootConfigRefID;
            this.ConfigRefID = configRefID;
            this.CurrentChoices = currentChoices;
            this.NewChoice = newChoice;
        }
    }
}
