/*
 * Two communication modes: NamedPipe as 0, StandardStreams as 1.
 */
namespace WebAlvetor.TaskGarden
{
  internal enum InterProcessCommunication
  {
    NamedPipe = 0,
    StandardStreams = 1
  }

}
