/*
 * Serializable class with no state and only a default constructor.
 */
using System;

namespace WebAlvetor.TaskGarden {
	namespace Core {
		[Serializable]
		sealed class ParamInstance {
			public ParamInstance() {
			}
		}
	}
}
