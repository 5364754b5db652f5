using System;

namespace ZendeNia {

  /// <summary>
  /// The id is created lazily on first read and then kept for the process lifetime. The null check
  /// is not synchronised across threads.
  /// </summary>
  public static class ApplicationServerInstanceId {

    /// <summary>
    /// Unique ID used every time Application Server starts. Used for leader election.
    /// </summary>

    private static Guid? instanceId = null;
    public static Guid InstanceId { 

      get {

        if(instanceId == null) { 
          instanceId = Guid.NewGuid();          
        }

        return instanceId.Value;
      }
    }
  
  }


}
