/*
 * Sealed exception for the Core namespace, offering the usual message and inner-exception
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace WebAlvetor.TaskGarden {
	namespace Core {
		[Serializable]
		sealed class CoreException : Exception {
			public CoreException() {
			}

			public CoreException(string message) : base(message) {
			}

			public CoreException(string message, Exception innerException) : base(message, innerException) {
			}

			/// <summary>
			/// Rebuilds the exception from data for formatter-based deserialization.
			/// </summary>
			[Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
			internal CoreException(SerializationInfo info, StreamingContext context) : base(info, context) {
			}
		}
	}
}
