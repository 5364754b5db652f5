/*
 * Two loading strategies with explicit values: LoadFrom 0, LoadBytes 1.
 */
namespace WebAlvetor.TaskGarden
{
  internal enum LoadingStrategy
  {
    LoadFrom = 0,
    LoadBytes = 1
  }

}
