/*
 * Serializable holder of a type, a target object and a method.
 */
using System.Reflection;
using System;

namespace WebAlvetor.TaskGarden {
	namespace Core {
		[Serializable]
		sealed class RpcDelegate {
			public Type Type;
			public object Target;
			public MethodInfo Method;
		}
	}
}
