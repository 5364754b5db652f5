/*
 * Mutable holder of four public fields, with no behavior of its own.
 */
using System;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;

internal class ResourceRecord : System.Object {
  public StateFlags Info;
  public GeometryBase Parent;
  public UInt16 Flags;
  public TransformState Content;
  public ResourceRecord() {}
}
