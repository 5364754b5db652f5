/*
 * An enumerable set of environment definitions that exposes the active one.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IEnvironmentDefinitions : IEnumerable<IEnvironmentDefinition>
    {
        IEnvironmentDefinition ActiveEnvironment { get; }
    }
}
