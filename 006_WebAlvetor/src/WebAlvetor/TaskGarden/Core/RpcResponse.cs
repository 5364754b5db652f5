using System;
using System.Runtime.Serialization;

namespace WebAlvetor.TaskGarden.Core
{
   /// <summary>
   /// Contains information about a response, used to communicate between the
   /// client and server in an RPC call.
   /// </summary>
   [Serializable]
   internal class RpcResponse
   {
      /// <summary>
      /// The status of the request.
      /// </summary>
      public RpcStatus Status;

      /// <summary>
      /// The exception thrown by a function (if Status is Failed).
      /// </summary>
      public Exception Exception = null;

      /// <summary>
      /// If the function succeeded, this is the return value.
      /// </summary>
      /// <remarks>
      /// If the return type of the function is void, then the boxed return value might be null.
      /// For this reason, additional checking is needed to determine if the function succeeded
      /// or not, via the Status property.</remarks>
      public object ReturnValue = null;

      /// <summary>
      /// The values of all in/out and out parameters. Unset if Status is not Success.
      /// </summary>
      public object[] OutArgs = null;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="status">The current status.</param>
      public RpcResponse(RpcStatus status)
      {
         Status = status;
      }

      /// <summary>
      /// Deserialization constructor.
      /// </summary>
      /// <param name="info">Serializer store.</param>
      /// <param name="context">Context for serialization.</param>
      public RpcResponse(SerializationInfo info, StreamingContext context)
      {
         // RpcResponse doesn't implement ISerializable itself, so the formatter uses this
         // constructor and GetObjectData only through RpcProgressResponse. Keys must match those
         // in GetObjectData, and Status travels as an int.
         Status = (RpcStatus)info.GetInt32(ManifestStrings.ResolveString(-42024200));
         Exception = (Exception)info.GetValue(ManifestStrings.ResolveString(-42346397), typeof(Exception));
         ReturnValue = info.GetValue(ManifestStrings.ResolveString(-42346381), typeof(object));
         OutArgs = (object[])info.GetValue(ManifestStrings.ResolveString(-42346431), typeof(object[]));
      }

      /// <summary>
      /// Constructs an RpcResponse with an exception.
      /// </summary>
      /// <param name="e">The exception.</param>
      /// <returns>The constructed RpcResponse.</returns>
      public static RpcResponse Fail(Exception e)
      {
         // The exception is serialized back to the client, so Serve passes caught exceptions
         // through IoHelpers.EnsureSerializable first.
         var ret = new RpcResponse(RpcStatus.Failed);
         ret.Exception = e;
         return ret;
      }

      /// <summary>
      /// Constructs an RpcResponse with a return value.
      /// </summary>
      /// <param name="returnValue">The return value.</param>
      /// <returns>The constructed RpcResponse.</returns>
      public static RpcResponse Succeed(object returnValue)
      {
         // OutArgs stays null here.
         var ret = new RpcResponse(RpcStatus.Success);
         ret.ReturnValue = returnValue;
         return ret;
      }

      /// <summary>
      /// Called by the stream consumer to reclaim buffers that are no longer being used.
      /// </summary>
      public virtual void Advance()
      {
      }

      /// <summary>
      /// Derivation hook for serialization.
      /// </summary>
      /// <param name="info">Serialization storage object.</param>
      /// <param name="context">Streaming context.</param>
      [System.Security.SecurityCritical]
      public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         // These are the same keys, in the same form, that the deserialization constructor reads.
         info.AddValue(ManifestStrings.ResolveString(-42024200), (int)Status);
         info.AddValue(ManifestStrings.ResolveString(-42346397), Exception);
         info.AddValue(ManifestStrings.ResolveString(-42346381), ReturnValue);
         info.AddValue(ManifestStrings.ResolveString(-42346431), OutArgs);
      }
   };
}
