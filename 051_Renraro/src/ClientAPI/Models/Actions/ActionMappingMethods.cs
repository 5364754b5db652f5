/*
 * Converts the client API action tree into Renraro.Model.Actions objects, with one extension
 * method per node type. ToAction walks the top-level elements, and ToActionElement sends each one
 * by runtime type to ToActionCommand or ToActionGroup. Groups pass their children back through
 * ToActionElement, and commands convert their mappings and parameters with ToActionMapping and
 * ToActionParameter. Scalar properties are copied by assignment, and child collections are
 * appended to the lists of the new object. Every converter except ToAction turns null input into
 * null output, so null entries in a child list come through as null entries.
 */
using System;
using System.Linq;

namespace Renraro.ClientAPI.Models.Actions
{
	public static class ActionMappingMethods
	{
        /// <summary>
        /// Expects a non-null apiAction, because its Id is read before any check is made.
        /// </summary>
        public static Renraro.Model.Actions.Action ToAction(this ApiAction apiAction)
        {
            var result = new Renraro.Model.Actions.Action
            {
                Id = apiAction.Id,
                Caption = apiAction.Caption,
                Ignore = apiAction.Ignore
            };

            // A null Elements list is skipped, not treated as an error, so the result keeps
            // whatever its Elements list already holds.
            if (apiAction.Elements != null)
            {
                result.Elements.AddRange(apiAction.Elements.Select(e => ToActionElement(e)));
            }

            return result;
        }

        /// <summary>
        /// Commands and groups are the only subtypes handled. Any other subtype throws
        /// NotImplementedException with its type name, so a new element class needs a branch here
        /// and in ToApiActionElement.
        /// </summary>
        public static Renraro.Model.Actions.ActionElementBase ToActionElement(this ApiActionElementBase apiActionElement)
        {
            if (apiActionElement == null)
            {
                return null;
            }

            if (apiActionElement is ApiActionCommand)
            {
                return ToActionCommand((ApiActionCommand)apiActionElement);
            }
            else if (apiActionElement is ApiActionGroup)
            {
                return ToActionGroup((ApiActionGroup)apiActionElement);
            }
            else
            {
                throw new NotImplementedException(string.Format("Unknown type '{0}'", apiActionElement.GetType()));
            }
        }

        public static Renraro.Model.Actions.ActionGroup ToActionGroup(this ApiActionGroup apiActionGroup)
        {
            if (apiActionGroup == null)
            {
                return null;
            }

            var result = new Renraro.Model.Actions.ActionGroup
            {
                Id = apiActionGroup.Id,
                GroupId = apiActionGroup.GroupId,
                Order = apiActionGroup.Order,
                Title = apiActionGroup.Title,
                Note = apiActionGroup.Note,
                Ignore = apiActionGroup.Ignore
            };

            if (apiActionGroup.Commands != null)
            {
                // Children go through ToActionElement rather than ToActionCommand, so a group can
                // hold nested groups as well as commands. The recursion is as deep as the nesting
                // of the tree.
                result.Commands.AddRange(apiActionGroup.Commands.Select(c => ToActionElement(c)));
            }

            return result;
        }

        public static Renraro.Model.Actions.ActionCommand ToActionCommand(this ApiActionCommand apiActionCommand)
        {
            if (apiActionCommand == null)
            {
                return null;
            }

            var result = new Renraro.Model.Actions.ActionCommand
            {
                Id = apiActionCommand.Id,
                GroupId = apiActionCommand.GroupId,
                Order = apiActionCommand.Order,
                Title = apiActionCommand.Title,
                Note = apiActionCommand.Note,
                Ignore = apiActionCommand.Ignore,
                CommandType = apiActionCommand.CommandType,
                From = apiActionCommand.From,
                To = apiActionCommand.To,
                ExecuteScript = apiActionCommand.ExecuteScript,
                ExecuteActionId = apiActionCommand.ExecuteActionId,
                ExecuteActionCaption = apiActionCommand.ExecuteActionCaption,
                OnError = apiActionCommand.OnError,
                OnErrorActionId = apiActionCommand.OnErrorActionId,
                OnErrorActionCaption = apiActionCommand.OnErrorActionCaption
            };

            if (apiActionCommand.Mappings != null)
            {
                // Null mapping or parameter entries come back from their converters as null and
                // stay in place, so each position in the result matches its source position.
                result.Mappings.AddRange(apiActionCommand.Mappings.Select(m => ToActionMapping(m)));
            }

            if (apiActionCommand.Parameters != null)
            {
                result.Parameters.AddRange(apiActionCommand.Parameters.Select(c => ToActionParameter(c)));
            }

            if (apiActionCommand.ValidOnErrors != null)
            {
                // ValidOnErrors and ValidParameters are appended as they are, with no per-entry
                // conversion, unlike Mappings and Parameters above.
                result.ValidOnErrors.AddRange(apiActionCommand.ValidOnErrors);
            }

            if (apiActionCommand.ValidParameters != null)
            {
                result.ValidParameters.AddRange(apiActionCommand.ValidParameters);
            }

            return result;
        }

        public static Renraro.Model.Actions.ActionMapping ToActionMapping(this ApiActionMapping apiActionMapping)
        {
            if (apiActionMapping == null)
            {
                return null;
            }

            // A mapping has no children, so its whole conversion is one object initializer. Order
            // is copied, not recomputed, so the sequence follows the source values.
            return new Renraro.Model.Actions.ActionMapping
            {
                Id = apiActionMapping.Id,
                CommandId = apiActionMapping.CommandId,
                Order = apiActionMapping.Order,
                From = apiActionMapping.From,
                To = apiActionMapping.To,
                ExecuteScript = apiActionMapping.ExecuteScript,
                Note = apiActionMapping.Note,
                Ignore = apiActionMapping.Ignore
            };
        }

        public static Renraro.Model.Actions.ActionParameter ToActionParameter(this ApiActionParameter apiActionParameter)
        {
            if (apiActionParameter == null)
            {
                return null;
            }

            return new Renraro.Model.Actions.ActionParameter
            {
                Id = apiActionParameter.Id,
                CommandId = apiActionParameter.CommandId,
                CommandType = apiActionParameter.CommandType,
                Order = apiActionParameter.Order,
                Parameter = apiActionParameter.Parameter,
                Value = apiActionParameter.Value,
                ExecuteScript = apiActionParameter.ExecuteScript,
                Note = apiActionParameter.Note,
                Ignore = apiActionParameter.Ignore
            };
        }
	}
}
