/*
 * Empty serializable class with no fields or members of its own.
 */
using System;

namespace WebAlvetor.TaskGarden.Core;

[Serializable]
sealed class ParamInstance {
}
