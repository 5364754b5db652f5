/*
 * Two start methods with explicit values: RunAs 0, Impersonate 1.
 */
namespace WebAlvetor.TaskGarden
{
  internal enum StartMethod
  {
    RunAs = 0,
    Impersonate = 1
  }

}
