/*
 * Chooses running in a new process (0) or the current one (1).
 */
namespace WebAlvetor.TaskGarden
{
  internal enum RunIn
  {
    NewProcess = 0,
    CurrentProcess = 1
  }

}
