using System;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.TaskGarden
{
   /// <summary>
   /// Specifies what actions the instance must perform when it ends as supplied
   /// by the parent instance.
   /// </summary>
   [Serializable]
   internal sealed class InstanceServerInfo
   {
      /// <summary>
      /// A file to be deleted at termination time.
      /// </summary>
      public string FileToDelete = null;

      /// <summary>
      /// A folder to be deleted at termination time.
      /// </summary>
      public string FolderToDelete = null;

      /// <summary>
      /// When to delete the folder.
      /// </summary>
      public TerminationDeleteMethod DeleteMethod;

      /// <summary>
      /// Whether the instance should enter into full debug mode. Server side only.
      /// </summary>
      public bool DebugMode = false;
   }
}
