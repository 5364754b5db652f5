using System;
using System.Runtime.Serialization;
using Renraro.Model.Actions;

namespace Renraro.ClientAPI.Models.Actions {
    /// <summary>
    /// Lets data contract serialization accept both subclasses in place of this base.
    /// </summary>
    [KnownType(typeof(ApiActionGroup))]
    [KnownType(typeof(ApiActionCommand))]
    public abstract class ApiActionElementBase {
        private int? _id;
        private int? _groupId { get; set; }

        public ApiActionElementBase(ActionElementType type) {
            Type = type;
        }

        /// <summary>
        /// This DC abuses 0, null, and -1, for this, hence a special setter
        /// </summary>
        public int? Id {
            get { return _id; }
            set {
                // Null, zero or negative values are ignored, so an assigned id stays and can never
                // be reset to null.
                if (value > 0) {
                    _id = value;
                }
            }
        }

        /// <summary>
        /// The ID of the group the item is currently member of
        /// </summary>
        public int? GroupId {
            get { return _groupId; }
            set {
                // Same rule as Id: null, 0 or -1 leave the stored group unchanged.
                if (value > 0) {
                    _groupId = value;
                }
            }
        }

        public ActionElementType Type { get; private set; }
        public int Order { get; set; }
        public string Title { get; set; }
        public string Note { get; set; }
        public bool Ignore { get; set; }
    }
}
