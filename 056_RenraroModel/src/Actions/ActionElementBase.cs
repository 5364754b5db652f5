/*
 * Abstract base for action elements, holding the shared element type, ids, group link, order,
 * title, note and ignore flag; the id setters store only positive numbers.
 */
using Renraro.Model.Actions;
using System;
using System.Runtime.Serialization;

namespace Renraro.Model.Actions
{
    /// <summary>
    /// KnownType lets data contract serialization handle ActionGroup and ActionCommand where a
    /// base-typed value appears.
    /// </summary>
    [KnownType(typeof(ActionGroup))]
    [KnownType(typeof(ActionCommand))]
    public abstract class ActionElementBase
    {
        public ActionElementBase(ActionElementType type)
        {
            Type = type;
        }

        public ActionElementType Type { get; set; }

        private int? _id;

        public int? Id
        {
            get
            {
                return _id;
            }
            set
            {
                // Zero or negative values, such as -3, become null; null stays null.
                _id = value <= 0 ? null : value;
            }
        }

        private int? _groupId;

        public int? GroupId
        {
            get
            {
                return _groupId;
            }
            set
            {
                // Same rule as Id: a group id of 0 is stored as null.
                _groupId = value <= 0 ? null : value;
            }
        }

        public int Order { get; set; }

        public string Title { get; set; }

        public string Note { get; set; }

        public bool Ignore { get; set; }
    }
}
