using System;
using System.Reflection;
#pragma warning disable 1591

namespace WebAlvetor.TaskGarden.Core {

	/// <summary>PRIVATE: Defines an RPC method.</summary>
	[Serializable]
	internal sealed class RpcMethod {
	
		/// <summary>Defines the class containing the method.</summary>
		public Type DeclaringType;

		/// <summary>Defines the modifiers to search for.</summary>
		public BindingFlags BindingAttr;

		/// <summary>Defines the method name.</summary>
		public string Name;

		/// <summary>Defines the parameter types for the method.</summary>
		public string[] ParameterTypes;

	}

}
