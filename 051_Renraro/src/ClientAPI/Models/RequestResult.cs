/*
 * Generic wrapper that pairs a status and an optional exception with a result of type t.
 */
using System;

namespace Renraro.ClientAPI.Models
{
    public class RequestResult<t>
    {
        public RequestResultStatus Status;
        public Exception Exception;
        public t Result;
    }
}
