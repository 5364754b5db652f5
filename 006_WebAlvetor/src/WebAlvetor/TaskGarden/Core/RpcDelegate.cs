/*
 * Holds a Type, a target object and a MethodInfo in public fields, without logic.
 */
using System;
using System.Reflection;

namespace WebAlvetor.TaskGarden.Core;

[Serializable]
sealed class RpcDelegate {
  public Type Type;
  public object Target;
  public MethodInfo Method;
}
