/*
 * A disposable wrapper around a stream of binary data that can rewind its position and copy itself
 * to another stream.
 */
using System;
using System.IO;

namespace Renraro.Model.Binaries
{
    public interface IBinaryStream : IDisposable
    {
        Stream Data { get; }
        bool ResetPosition();
        void CopyTo(Stream destination);
    }
}
