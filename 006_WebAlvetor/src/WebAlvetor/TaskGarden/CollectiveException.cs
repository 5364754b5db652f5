/*
 * Collects several exceptions in one: AddInnerException appends to a list that GetInnerExceptions
 * returns, kept apart from the single inner exception passed to the constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Security;

namespace WebAlvetor.TaskGarden;

[Serializable]
sealed class CollectiveException : Exception {
  public CollectiveException() : this(null) { }

  List<Exception> _exceptions = new();
  public CollectiveException( Exception inner ) : base( null, inner ) { }

  [Obsolete( "This API supports obsolete formatter-based serialization. It should not be called or extended by application code.", false )]
  protected CollectiveException( SerializationInfo info, StreamingContext context ) : base( info, context ) { }

  public IList<Exception> GetInnerExceptions() {
    // Returns the live list, not a copy, so changes made by the caller show here.
    return _exceptions;
  }

  internal void AddInnerException( Exception exception ) {
    // Appends as given; null and repeated entries are kept.
    _exceptions.Add(exception);
  }

  [Obsolete( "This API supports obsolete formatter-based serialization. It should not be called or extended by application code.", false )]
  [SecurityCritical]
  public override void GetObjectData( SerializationInfo info, StreamingContext context ) {
    base.GetObjectData( info, context );
  }
}
