/*
 * Exception that carries only a message, passed to the base Exception.
 */
using System;
using System.Security.Cryptography;

internal sealed class PathException : Exception
{
  public PathException(string message) : base(message)
  {
  }
}
