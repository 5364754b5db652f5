using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace WebAlvetor.TaskGarden.Core
{
   /// <summary>
   /// Processes a single client connection.
   /// </summary>
   internal sealed class RpcServer:ServiceBase, IDisposable
   {
      /// <summary>
      /// Pool object for shared byte arrays.
      /// </summary>
      private BufferPool _progressByteArrayPool;

      /// <summary>
      /// List of tickets matching long-running function calls with their state.
      /// </summary>
      private SortedIdTable<TicketState> _tickets;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="loader">The assembly loader.</param>
      /// <param name="serializer">The serializer for requests.</param>
      public RpcServer(AssemblyLoaderBase loader, BinarySerializer serializer)
         : base(loader, serializer)
      {
         // One pool per connection, shared by every progress response this server creates.
         _progressByteArrayPool = new BufferPool();

         _tickets = new SortedIdTable<TicketState>();
      }

      /// <summary>
      /// Releases the buffer pool.
      /// </summary>
      public void Dispose()
      {
         if (_progressByteArrayPool != null)
         {
            _progressByteArrayPool.Dispose();
         }
      }

      /// <summary>
      /// Main function to process the stream server end of a connection.
      /// </summary>
      /// <param name="loader">The assembly loader.</param>
      /// <param name="serializer">The serializer for requests.</param>
      /// <param name="inputStream">Stream to read data from.</param>
      /// <param name="outputStream">Stream to write data to.</param>
      public static void ServerMain(AssemblyLoaderBase loader, BinarySerializer serializer, Stream inputStream, Stream outputStream)
      {
         // Disposing the server releases the pool once Serve returns, even after a failure.
         using (var server = new RpcServer(loader, serializer))
         {
            server.Serve(inputStream, outputStream);
         }
      }

      /// <summary>
      /// Handles processing a client connection.
      /// </summary>
      /// <param name="inputStream">The input stream to be used for communicating with the client.</param>
      /// <param name="outputStream">The output stream to be used for communicating with the client.</param>
      public void Serve(Stream inputStream, Stream outputStream)
      {
         Session creationData = null;
         object instance = null;
         RpcRequest request;
         RequestProtocol protocol;

         // Guards the folder that is to be deleted when the client is done.
         SingleInstanceGuard useOutputFileDelete = default(SingleInstanceGuard);

         try
         {
            // An invalid handshake returns here. The finally block still runs with creationData
            // null, so no file cleanup is requested.
            creationData = HandshakeStart(inputStream, outputStream);
            if (creationData == null)
            {
               // Invalid handshake.
               return;
            }

            if (creationData.InstanceInfo.FolderToDelete != null)
            {
               // The guard is held for the whole session and released in the finally block.
               useOutputFileDelete.Acquire(creationData.InstanceInfo.FolderToDelete);
            }

            for (; ; )
            {
               try
               {
                  for (; ; )
                  {
                     request = (RpcRequest)RequestChannel.Deserialize(inputStream);
                     RequestChannel.AdvanceGeneration();
                     RequestChannel.Reset();
                     if (request.Protocol == RequestProtocol.Quit)
                     {
                        // Client asked to quit.
                        break;
                     }

                     protocol = request.Protocol;
                     switch (protocol)
                     {
                     case RequestProtocol.BeginCall:
                        // The instance is created on the first BeginCall and reused for later
                        // calls. A failure to create it is reported to the client through the
                        // catch below, and the session goes on.
                        if (instance == null)
                        {
                           if ((instance = creationData.CreateInstance()) == null)
                           {
                              throw new CoreException(ManifestStrings.ResolveString(-42346413));
                           }
                        }
                        Call(instance, outputStream, request);
                        break;

                     case RequestProtocol.FinalEndCall:
                     // Both return the current results; FinalEndCall also drops the ticket.
                     case RequestProtocol.EndCall:
                        GetResults(outputStream, request);
                        break;

                     default:
                        // An unknown protocol fails this request only; the connection stays open.
                        WriteResponse(outputStream, RpcResponse.Fail(new SerializationException(ManifestStrings.ResolveString(-42346360))));
                        break;
                     }
                  }
               }
               catch (EndOfStreamException)
               {
                  // Expected, either we were asked to quit or something unanticipated
                  // happened to the underlying stream (e.g. a stream connection being
                  // broken).
                  break;
               }
               catch (SerializationException)
               {
                  // The stream is no longer in a usable state.
                  break;
               }
               catch (Exception e)
               {
                  // This HResult ends the session instead of being reported to the client.
                  if (IoHelpers.GetHResult(e) == -2147023446)
                  {
                     break;
                  }

                  RequestChannel.CompactGeneration();

                  // Report the failure to the client.
                  try
                  {
                     // If even the failure report can't be written, the stream is unusable.
                     WriteResponse(outputStream, RpcResponse.Fail(IoHelpers.EnsureSerializable(e)));
                  }
                  catch
                  {
                     break;
                  }
               }
            }
         }
         finally
         {
            // Fail and cancel any calls that are still in progress.
            _tickets.ForEach(CancelTicket);

            // Wake any writer waiting for buffers.
            _progressByteArrayPool.Signal();

            // By now every progress response has been failed before the pool was signalled, so
            // woken writers return instead of waiting again.
            var dispose = instance as IDisposable;
            if (dispose != null)
            {
               dispose.Dispose();
            }

            // Keep the folder unless the guard could be released.
            if (!useOutputFileDelete.Release() && creationData != null && creationData.InstanceInfo != null)
            {
               // A guard that couldn't be released means the folder must stay, so the deletion
               // request is dropped.
               creationData.InstanceInfo.FolderToDelete = null;
            }

            CleanupInstanceIfNeeded((creationData == null) ? null : creationData.InstanceInfo);
         }
      }

      /// <summary>
      /// Handles parent-sent termination instructions for child instances.
      /// </summary>
      /// <param name="info">Child instance information, including pending termination information.</param>
      private void CleanupInstanceIfNeeded(InstanceServerInfo info)
      {
         // A folder takes precedence over a file when both are set.
         if (info != null && (info.FolderToDelete != null || info.FileToDelete != null))
         {
            // Any failure here is swallowed so it can't escape Serve's finally block.
            try
            {
               // ProcessExit defers deletion until the process ends; otherwise the path goes to
               // TempFileCleaner.RevealPath now.
               if (info.DeleteMethod == TerminationDeleteMethod.ProcessExit)
               {
                  if (info.FolderToDelete != null)
                  {
                     AppDomain.CurrentDomain.ProcessExit += new TempFileCleaner(info.FolderToDelete).DeleteDirectory;
                  }
                  else if (info.FileToDelete != null)
                  {
                     AppDomain.CurrentDomain.ProcessExit += new TempFileCleaner(info.FileToDelete).DeleteFile;
                  }
               }
               else if (info.FolderToDelete != null)
               {
                  TempFileCleaner.RevealPath(info.FolderToDelete, 5);
               }
               else if (info.FileToDelete != null)
               {
                  TempFileCleaner.RevealPath(info.FileToDelete, 5);
               }
            }
            catch (Exception)
            {
               // Continue on our merry way.
            }
         }
      }

      /// <summary>
      /// Called asynchronously to call a function directly.
      /// </summary>
      /// <param name="arg">The call data: state, server instance, target, method and arguments.</param>
      private void AsyncCall(object arg)
      {
         RpcResponse ret;
         // callData holds, in order: the TicketState, the server instance, the call target, the
         // method and the arguments.
         object[] callData = (object[])arg;
         TicketState context = (TicketState)callData[0];
         ret = null;
         try
         {
            // A progress response already sits in the ticket and is shared with GetResults.
            // Otherwise a new response starts as Failed and is published only in finally.
            ret = context.Response ?? new RpcResponse(RpcStatus.Failed);
            callData[0] = null;

            // Cancelled before the call started: the method isn't invoked and the response ends as
            // Failed.
            if (context.CancellationSource != null && context.CancellationSource.Token.IsCancellationRequested)
            {
               if (context.Response != null)
               {
                  lock (ret)
                  {
                     ret.Status = RpcStatus.Failed;
                  }
               }
               return;
            }

            MethodBase method = (MethodBase)callData[3];
            ParameterInfo[] parameterInfo = method.GetParameters();
            // Methods without parameters get null arguments.
            object[] args = (parameterInfo.Length == 0) ? null : (object[])callData[4];

            // Do the actual call.
            object returnValue = method.Invoke(method.IsStatic ? null : callData[2], args);

            // Assemble out parameters.
            int outParamCount = 0;
            // A parameter counts as out when marked out, or when passed by reference without [In].
            for (int x = 0; x < parameterInfo.Length; ++x)
            {
               if (parameterInfo[x].IsOut || (parameterInfo[x].ParameterType.IsByRef && !parameterInfo[x].IsIn))
               {
                  ++outParamCount;
               }
            }

            object[] outParams = null;
            if (outParamCount > 0)
            {
               var skipArg = callData[1];
               ParamInstance paramInstance = null;
               outParams = new object[outParamCount];
               outParamCount = 0;
               for (var x = 0; x < parameterInfo.Length; ++x)
               {
                  if (parameterInfo[x].IsOut || (parameterInfo[x].ParameterType.IsByRef && !parameterInfo[x].IsIn))
                  {
                     // An argument that is the server instance itself goes back as a ParamInstance
                     // placeholder for the client to map.
                     if (args[x] == skipArg)
                     {
                        // Delegate back to client.
                        if (paramInstance == null)
                        {
                           paramInstance = new ParamInstance();
                        }
                        outParams[outParamCount] = paramInstance;
                     }
                     else
                     {
                        // See if the object is actually a delegate on the server instance; if it is,
                        // it is sent as a description rather than being serialized.
                        var outDelegate = args[x] as Delegate;
                        // Only delegates bound to the server instance are described; other values
                        // are serialized as they are.
                        if (outDelegate != null && outDelegate.Target == skipArg)
                        {
                           RemoteProcessProxy.CreateProxy(null, skipArg, outDelegate.Target, outDelegate.Method, false);
                           if (paramInstance == null)
                           {
                              paramInstance = new ParamInstance();
                           }
                           var toSend = new RpcDelegate();
                           toSend.Type = outDelegate.GetType();
                           toSend.Target = paramInstance;
                           toSend.Method = outDelegate.Method;
                           outParams[outParamCount] = toSend;
                        }
                        else
                        {
                           outParams[outParamCount] = args[x];
                        }
                     }
                     ++outParamCount;
                  }
               }
            }

            // A progress response is shared with the reading thread, so it is locked.
            if (context.Response == null)
            {
               // Without a progress response nothing else can see ret yet, so no lock is needed.
               ret.Status = RpcStatus.Success;
               ret.ReturnValue = returnValue;
               ret.OutArgs = outParams;
            }
            else
            {
               // GetResults reads a progress response under its lock.
               lock (ret)
               {
                  ret.Status = RpcStatus.Success;
                  ret.ReturnValue = returnValue;
                  ret.OutArgs = outParams;
               }
            }
         }
         catch (Exception ex)
         {
            if (ret == null)
            {
               ret = context.Response ?? new RpcResponse(RpcStatus.Failed);
            }

            if (context.Response == null)
            {
               ret.Status = RpcStatus.Failed;
               ret.Exception = ex;
            }
            else
            {
               lock (ret)
               {
                  ret.Status = RpcStatus.Failed;
                  ret.Exception = ex;
               }
            }
         }
         finally
         {
            // The call is over, so the cancellation source is cancelled if needed and released.
            context.Dispose();
            if (context.Response == null)
            {
               // Ensure there's a memory barrier before the response is published.
               Thread.MemoryBarrier();
               // The plain response is published last, after the barrier, so GetResults, which
               // reads Response after its own barrier, sees its fields set. A null Response there
               // means the call is still running.
               context.Response = ret;
            }
         }
      }

      /// <summary>
      /// Processes a Call request from the client.
      /// </summary>
      /// <param name="target">The object to call through.</param>
      /// <param name="outputStream">The output stream that communicates with the client.</param>
      /// <param name="request">The received request.</param>
      private void Call(object target, Stream outputStream, RpcRequest request)
      {
         // A ParamInstance placeholder stands for the server instance.
         if (request.Target is ParamInstance)
         {
            request.Target = target;
         }

         int x;
         ParameterInfo[] parameterInfo = null;
         var method = request.Method;
         RpcProgressWriter writer = null;
         RpcProgressResponse useProgressResponse = null;
         if (request.Args != null)
         {
            for (x = 0; x < request.Args.Length; ++x)
            {
               if (request.Args[x] is ParamInstance)
               {
                  request.Args[x] = target;
               }
               else if (request.Args[x] is ParamProgressStream)
               {
                  // A stream argument becomes a writer feeding a progress response, and that
                  // response is what GetResults sends back.
                  useProgressResponse = new RpcProgressResponse(RpcStatus.InProgress, _progressByteArrayPool);
                  if (parameterInfo == null)
                  {
                     parameterInfo = method.GetParameters();
                  }

                  // An IStreamWriter parameter gets an RpcProgressWaiter; any other type gets an
                  // RpcProgressWriter.
                  writer = (parameterInfo[x].ParameterType == typeof(IStreamWriter)) ? new RpcProgressWaiter(useProgressResponse) : new RpcProgressWriter(useProgressResponse);
                  request.Args[x] = writer;
               }
               else
               {
                  var paramInstance = request.Args[x] as RpcDelegate;
                  if (paramInstance != null)
                  {
                     // Find the delegate type - usually this is already there.
                     var paramType = paramInstance.Type;
                     // A description without a type takes the declared parameter type.
                     if (paramType == null)
                     {
                        if (parameterInfo == null)
                        {
                           parameterInfo = method.GetParameters();
                        }

                        paramType = parameterInfo[x].ParameterType;
                     }

                     // Use Target if not ParamInstance, or use target server instance if it is.
                     request.Args[x] = Delegate.CreateDelegate(paramType, (paramInstance.Target is ParamInstance) ? target : paramInstance.Target, paramInstance.Method);
                  }
               }
            }
         }

         var context = new TicketState(useProgressResponse);
         if (writer != null)
         {
            // Only calls with a stream get a cancellation source.
            context.CancellationSource = new CancellationTokenSource();
            writer.cancellationToken = context.CancellationSource.Token;
            if (request.Cancelled)
            {
               // A request cancelled up front makes AsyncCall return without invoking the method.
               context.CancellationSource.Cancel();
            }
         }

         context.CallTask = Task.Factory.StartNew(AsyncCall, new object[]
         {
            context,
            target,
            request.Target,
            method,
            request.Args
         });

         // The ticket is registered after the task starts; the client can ask for results only
         // once it holds the ticket sent below.
         var ticket = _tickets.AddWithNewId();
         _tickets.Set(ticket, context);

         WriteResponse(outputStream, RpcResponse.Succeed(new TicketData(ticket)));
      }

      /// <summary>
      /// Retrieves information about an operation in progress and sends it to the client.
      /// </summary>
      /// <param name="outputStream">The output stream that communicates with the client.</param>
      /// <param name="request">The received request.</param>
      private void GetResults(Stream outputStream, RpcRequest request)
      {
         // Unknown or already removed tickets fail, with the number appended to the message.
         if (!_tickets.ContainsId(request.TicketNumber))
         {
            WriteResponse(outputStream, RpcResponse.Fail(new SerializationException(ManifestStrings.ResolveString(-42346352) + request.TicketNumber.ToString(CultureInfo.InvariantCulture))));
            return;
         }

         TicketState context = null;
         RpcResponse response;
         RpcProgressResponse progressResponse;
         var status = RpcStatus.Failed;
         response = null;
         progressResponse = null;
         try
         {
            // Determine current response by retrieving the call state.
            context = _tickets.Get(request.TicketNumber);

            // Read before Response: Response is set inside the task before it completes, so a
            // finished call has its response visible after the barrier.
            var finished = context.CallTask.IsCompleted;

            Thread.MemoryBarrier();
            response = context.Response;
            if (response == null)
            {
               // No response yet means the call is still running, so a plain call reports
               // InProgress.
               response = new RpcResponse((finished) ? RpcStatus.Success : RpcStatus.InProgress);
            }
            else
            {
               progressResponse = response as RpcProgressResponse;
            }

            if (progressResponse == null)
            {
               WriteResponse(outputStream, response);
               status = response.Status;
               return;
            }

            lock (progressResponse)
            {
               // A finished call whose progress response never left InProgress is reported as
               // Failed.
               if (finished && progressResponse.Status == RpcStatus.InProgress)
               {
                  progressResponse.Status = RpcStatus.Failed;
               }

               // Serialized under the lock so no writer appends meanwhile; Advance then reclaims
               // exactly what was sent.
               WriteResponse(outputStream, progressResponse);

               status = progressResponse.Status;

               // Buffers are reclaimed only while in progress; a final response keeps them until
               // cleanup.
               if (status == RpcStatus.InProgress)
               {
                  // Reclaim the buffers that have been sent.
                  progressResponse.Advance();
               }

               // An exception may occur if the call is already finishing.
               if (request.Cancelled && !context.CancellationSource.IsCancellationRequested)
               {
                  try
                  {
                     context.CancellationSource.Cancel();
                     return;
                  }
                  catch
                  {
                     return;
                  }
               }
               return;
            }
         }
         finally
         {
            // Clean up finished or failed calls.
            if (status != RpcStatus.InProgress || request.Protocol == RequestProtocol.FinalEndCall)
            {
               // Finished calls and FinalEndCall drop the ticket. A progress response is forced to
               // Failed so any writer still running stops, and the call is cancelled if its task
               // hasn't completed.
               progressResponse = response as RpcProgressResponse;
               if (progressResponse != null)
               {
                  lock (progressResponse)
                  {
                     progressResponse.Status = RpcStatus.Failed;

                     if (context.CallTask.IsCompleted)
                     {
                        context.Dispose();
                     }
                     else if (!context.CancellationSource.IsCancellationRequested)
                     {
                        // Task is still running in the background, cancel it.
                        try
                        {
                           context.CancellationSource.Cancel();
                        }
                        catch
                        {
                        }
                     }
                  }
               }

               _tickets.Remove(request.TicketNumber);
            }
         }
      }

      /// <summary>
      /// Called when we're exiting to fail and cancel uncompleted calls.
      /// </summary>
      /// <param name="pair">Pair containing the ticket number and call state.</param>
      private static void CancelTicket(KeyValuePair<int, TicketState> pair)
      {
         // Mark the transfer as failed.
         var context = pair.Value;
         // Failing the response makes blocked or later writes return Failed once the pool is
         // signalled.
         var progressResponse = context.Response as RpcProgressResponse;
         if (progressResponse != null)
         {
            lock (progressResponse)
            {
               progressResponse.Status = RpcStatus.Failed;
            }
         }

         // Task may still be running in the background, cancel it if needed.
         if (context.CancellationSource != null && !context.CancellationSource.IsCancellationRequested)
         {
            // Cancel can rethrow exceptions from registered callbacks; cleanup ignores them.
            try
            {
               context.CancellationSource.Cancel();
            }
            catch
            {
            }
         }
      }

      /// <summary>
      /// Internal class holding object information for a single call.
      /// </summary>
      private sealed class TicketState:IDisposable
      {
         /// <summary>
         /// The task created, used to monitor whether the call is complete.
         /// </summary>
         public Task CallTask = null;

         /// <summary>
         /// A response associated with the call.
         /// </summary>
         public RpcResponse Response = null;

         /// <summary>
         /// A cancellation object for calls that accept streams.
         /// </summary>
         public CancellationTokenSource CancellationSource = null;

         /// <summary>
         /// Constructor.
         /// </summary>
         /// <param name="response">Initial response object.</param>
         public TicketState(RpcResponse response)
         {
            // Null for calls without a stream; AsyncCall then publishes its own response.
            Response = response;
         }

         /// <summary>
         /// Cancels the call if it hasn't been canceled and releases the cancellation object.
         /// </summary>
         public void Dispose()
         {
            // Called from AsyncCall's finally and from GetResults cleanup; the cancellation check
            // avoids cancelling twice.
            if (CancellationSource != null)
            {
               if (!CancellationSource.IsCancellationRequested)
               {
                  try
                  {
                     CancellationSource.Cancel();
                  }
                  catch
                  {
                  }
               }
               CancellationSource.Dispose();
            }
         }
      }

      /// <summary>
      /// Ticket number returned to the client for a call in progress.
      /// </summary>
      [Serializable]
      internal sealed class TicketData
      {
         /// <summary>
         /// The ticket number.
         /// </summary>
         public readonly int Ticket;

         /// <summary>
         /// Constructor.
         /// </summary>
         /// <param name="ticket">The ticket number.</param>
         public TicketData(int ticket)
         {
            Ticket = ticket;
         }
      }
   };
}
