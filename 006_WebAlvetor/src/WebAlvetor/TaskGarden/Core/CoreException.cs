/*
 * Exception type that adds no state of its own; each constructor passes its message, inner
 * exception or serialization data unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace WebAlvetor.TaskGarden.Core;

[Serializable]
sealed class CoreException : Exception {
  /// <summary>
  /// Leaves the message null, so Exception supplies its default text.
  /// </summary>
  public CoreException() : base() { }

  public CoreException( string message ) : base( message ) { }

  public CoreException( string message, Exception inner ) : base( message, inner ) { }

  [Obsolete( "This API supports obsolete formatter-based serialization. It should not be called or extended by application code.", false )]
  internal CoreException( SerializationInfo info, StreamingContext context ) : base( info, context ) { }
}
