/*
 * Wraps a native graphics-state handle as an ImageContext and adds typed equality, which casts the
 * other state to ImageContext and defers to the base comparison, so two states are equal exactly
 * when their base contexts are.
 */
using System;
using WebAlvetor.AdobeGlue;
using WebAlvetor.ImageGlue;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Streams;
using WebAlvetor.IG.Objects;
using WebAlvetor.IG.Content;
using WebAlvetor.IGTypes;
using WebAlvetor.IG.Fonts;
using WebAlvetor.IG.PDF;
using WebAlvetor.IG.IPTC;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG.Optionals;
namespace WebAlvetor.ImageGlue {
  [System.ComponentModel.Category("Component")]internal sealed class GraphicsState:ImageContext,System.IEquatable<GraphicsState> {
///<summary>
///Test whether the two GraphicsStates are the same.
///</summary>
///<param name="other">The target GraphicsState.</param>
    [System.ComponentModel.Category("Settings")][System.ComponentModel.Description("Test whether the two GraphicsStates are the same.")]public bool Equals(GraphicsState other) {return base.Equals((ImageContext)other);
}
/// <summary>
/// Internal, so only code in this assembly can create one from an existing native handle and owner;
/// all state is kept by the base.
/// </summary>
internal GraphicsState(NativeHandle2 handle,HandleWrapper owner):base(handle,owner) {
    }
  }
}
