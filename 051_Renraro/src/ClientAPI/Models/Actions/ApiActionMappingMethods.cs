/*
 * Converts Renraro.Model.Actions objects back into the client API action types, mirroring
 * ActionMappingMethods one member at a time. ToApiAction walks the top-level elements, and
 * ToApiActionElement sends each one by runtime type to ToApiActionCommand or ToApiActionGroup.
 * Groups recurse through ToApiActionElement, and commands convert their mappings and parameters.
 * Both directions copy the same property sets, so a property added on one side must be added to
 * the other, or it is dropped on a round trip. Null inputs give null outputs everywhere except
 * ToApiAction.
 */
using System;
using System.Linq;

namespace Renraro.ClientAPI.Models.Actions
{
	public static class ApiActionMappingMethods
	{
        /// <summary>
        /// As with ToAction, action must not be null, because its Id is read before any check. A
        /// null Elements list adds no elements.
        /// </summary>
        public static ApiAction ToApiAction(this Renraro.Model.Actions.Action action)
        {
            var result = new ApiAction
            {
                Id = action.Id,
                Caption = action.Caption,
                Ignore = action.Ignore
            };

            if (action.Elements != null)
            {
                result.Elements.AddRange(action.Elements.Select(e => ToApiActionElement(e)));
            }

            return result;
        }

        /// <summary>
        /// Example: a group holding one command and one nested group reaches this method three
        /// times, once for each node. The result is an ApiActionGroup whose Commands list holds an
        /// ApiActionCommand and an ApiActionGroup. An unknown subtype throws
        /// NotImplementedException naming its runtime type.
        /// </summary>
        public static ApiActionElementBase ToApiActionElement(this Renraro.Model.Actions.ActionElementBase actionElement)
        {
            if (actionElement == null)
            {
                return null;
            }

            if (actionElement is Renraro.Model.Actions.ActionCommand)
            {
                return ToApiActionCommand((Renraro.Model.Actions.ActionCommand)actionElement);
            }
            else if (actionElement is Renraro.Model.Actions.ActionGroup)
            {
                return ToApiActionGroup((Renraro.Model.Actions.ActionGroup)actionElement);
            }
            else
            {
                throw new NotImplementedException(string.Format("Unknown type '{0}'", actionElement.GetType()));
            }
        }

        public static ApiActionGroup ToApiActionGroup(this Renraro.Model.Actions.ActionGroup actionGroup)
        {
            if (actionGroup == null)
            {
                return null;
            }

            var result = new ApiActionGroup
            {
                Id = actionGroup.Id,
                GroupId = actionGroup.GroupId,
                Order = actionGroup.Order,
                Title = actionGroup.Title,
                Note = actionGroup.Note,
                Ignore = actionGroup.Ignore
            };

            if (actionGroup.Commands != null)
            {
                // Each child goes through the type dispatch, so nested groups keep their own type
                // instead of being forced into commands.
                result.Commands.AddRange(actionGroup.Commands.Select(c => ToApiActionElement(c)));
            }

            return result;
        }

        public static ApiActionCommand ToApiActionCommand(this Renraro.Model.Actions.ActionCommand actionCommand)
        {
            if (actionCommand == null)
            {
                return null;
            }

            // Every command property is assigned here. ExecuteActionCaption travels with
            // ExecuteActionId, and OnErrorActionCaption travels with OnErrorActionId, so each id
            // and its caption survive the round trip together.
            var result = new ApiActionCommand
            {
                Id = actionCommand.Id,
                GroupId = actionCommand.GroupId,
                Order = actionCommand.Order,
                Title = actionCommand.Title,
                Note = actionCommand.Note,
                Ignore = actionCommand.Ignore,
                CommandType = actionCommand.CommandType,
                From = actionCommand.From,
                To = actionCommand.To,
                ExecuteScript = actionCommand.ExecuteScript,
                ExecuteActionId = actionCommand.ExecuteActionId,
                ExecuteActionCaption = actionCommand.ExecuteActionCaption,
                OnError = actionCommand.OnError,
                OnErrorActionId = actionCommand.OnErrorActionId,
                OnErrorActionCaption = actionCommand.OnErrorActionCaption
            };

            if (actionCommand.Mappings != null)
            {
                // Null entries in Mappings or Parameters are kept as nulls at the same positions,
                // because their converters return null for null.
                result.Mappings.AddRange(actionCommand.Mappings.Select(m => ToApiActionMapping(m)));
            }

            if (actionCommand.Parameters != null)
            {
                result.Parameters.AddRange(actionCommand.Parameters.Select(c => ToApiActionParameter(c)));
            }

            if (actionCommand.ValidOnErrors != null)
            {
                // These two lists are appended with no per-entry conversion, unlike Mappings and
                // Parameters above.
                result.ValidOnErrors.AddRange(actionCommand.ValidOnErrors);
            }

            if (actionCommand.ValidParameters != null)
            {
                result.ValidParameters.AddRange(actionCommand.ValidParameters);
            }

            return result;
        }

        public static ApiActionMapping ToApiActionMapping(this Renraro.Model.Actions.ActionMapping actionMapping)
        {
            if (actionMapping == null)
            {
                return null;
            }

            return new ApiActionMapping
            {
                Id = actionMapping.Id,
                CommandId = actionMapping.CommandId,
                Order = actionMapping.Order,
                From = actionMapping.From,
                To = actionMapping.To,
                ExecuteScript = actionMapping.ExecuteScript,
                Note = actionMapping.Note,
                Ignore = actionMapping.Ignore
            };
        }

        public static ApiActionParameter ToApiActionParameter(this Renraro.Model.Actions.ActionParameter actionParameter)
        {
            if (actionParameter == null)
            {
                return null;
            }

            // The parameter's CommandType is copied from the parameter itself, not from its owning
            // command, so the two values can differ if the source values differ.
            return new ApiActionParameter
            {
                Id = actionParameter.Id,
                CommandId = actionParameter.CommandId,
                CommandType = actionParameter.CommandType,
                Order = actionParameter.Order,
                Parameter = actionParameter.Parameter,
                Value = actionParameter.Value,
                ExecuteScript = actionParameter.ExecuteScript,
                Note = actionParameter.Note,
                Ignore = actionParameter.Ignore
            };
        }
	}
}
