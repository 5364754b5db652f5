/*
 * Abstract base that exposes a list of Operation items to subclasses.
 */
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

abstract class ObjectListBase : CoreBase
{
  public List<Operation> Items;
  
  protected ObjectListBase()
  {
  }
}
