/*
 * Four integer rectangle edges, passed to native drawing through IComDrawTarget.
 */
using WebAlvetor.IG.Atoms;

internal struct ScreenRect
{
    public int Left, Top, Right, Bottom;
}
