/*
 * Controls a request source: reads and replaces its header dictionary, toggles it, reports its
 * timeout and completion, and starts, stops, resets and flushes it. CreateRequest builds a dgd
 * from an address, a data string and a timeout.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

#pragma warning disable 1591

internal interface IRequestHandler {
    System.Collections.Generic.Dictionary<string, string> GetHeaders();
    void SetHeaders(System.Collections.Generic.Dictionary<string, string> headers);
    bool IsEnabled();
    void SetEnabled(bool enabled);
    dgd CreateRequest(string address, string data, int timeout);
    int GetTimeout();
    bool IsComplete();
    void Flush();
    object GetState();
    void Start();
    void Stop();
    void Reset();
    bool IsRunning();
}
