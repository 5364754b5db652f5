using System;

namespace WebAlvetor.TaskGarden.Core;

[Serializable]
sealed class ParamProgressStream : IStreamWriter, IBufferSink, IEnabledState {
  #region IEnabledState Members

  /// <summary>
  /// Never reports itself cancelled, and every write and flush discards its input without error.
  /// </summary>
  bool IEnabledState.IsCancelled() {
    return false;
  }

  #endregion

  #region IBufferSink Members

  void IBufferSink.Flush() {
  }

  void IBufferSink.Write( byte[] buffer, int offset, int count ) {
  }

  #endregion

  #region IStreamWriter Members

  void IStreamWriter.Write( byte[] buffer, int offset, int count, ref bool owned ) {
  }

  void IStreamWriter.Write( IntPtr data, int len ) {
  }

  #endregion
}
