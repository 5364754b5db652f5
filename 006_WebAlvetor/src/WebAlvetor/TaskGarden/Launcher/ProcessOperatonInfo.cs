using System;

namespace WebAlvetor.TaskGarden.Launcher
{
   /// <summary>
   /// Contains information about the last operation attempt on a process.
   /// </summary>
   [Serializable]
   internal sealed class ProcessOperatonInfo
   {
      /// <summary>
      /// The process ID used for the operation.
      /// </summary>
      public int ProcessId;

      /// <summary>
      /// The operation.
      /// </summary>
      public ProcessOperaton Operaton;

      /// <summary>
      /// Convenience constructor.
      /// </summary>
      /// <param name="pid">The process id.</param>
      public ProcessOperatonInfo(int pid)
      {
         // Operaton stays at its enum default until set.
         ProcessId = pid;
      }
   }
}
