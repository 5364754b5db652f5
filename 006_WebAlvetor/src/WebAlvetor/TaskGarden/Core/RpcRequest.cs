using System;
using System.Reflection;

namespace WebAlvetor.TaskGarden.Core
{
   /// <summary>
   /// Contains information about a call, used to communicate between the
   /// client and server in an RPC call.
   /// </summary>
   [Serializable]
   internal sealed class RpcRequest
   {
      /// <summary>
      /// The object to invoke a method upon.
      /// </summary>
      public object Target = null;

      /// <summary>
      /// The method to invoke.
      /// </summary>
      public MethodBase Method = null;

      /// <summary>
      /// All arguments being passed to the method, in sequential order.
      /// </summary>
      public object[] Args = null;

      /// <summary>
      /// The protocol to run the request under.
      /// </summary>
      public RequestProtocol Protocol;

      /// <summary>
      /// Whether or not the request was cancelled.
      /// </summary>
      public bool Cancelled = false;

      /// <summary>
      /// The ticket number supplied.
      /// </summary>
      public int TicketNumber = 0;
   }
}
