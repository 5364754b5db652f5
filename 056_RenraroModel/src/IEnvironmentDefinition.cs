/*
 * Describes one environment: its identity, name, sort order, type and whether it is active.
 */
using System;

namespace Renraro.Model
{
    public interface IEnvironmentDefinition
    {
        bool Active { get; set; }
        Guid EnvironmentId { get; set; }
        int? Id { get; set; }
        string Name { get; set; }
        int Order { get; set; }
        EnvironmentDefinitionsType Type { get; set; }
        /// <summary>
        /// Refers to another definition of the same interface type, and can be set.
        /// </summary>
        IEnvironmentDefinition CopyFrom { get; set; }
    }
}
