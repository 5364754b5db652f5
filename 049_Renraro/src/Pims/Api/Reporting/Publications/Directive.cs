/*
 * Four publication directives valued 0 to 3; None is the zero value and so the default.
 */
namespace Pims.Api.Reporting.Publications
{
    public enum Directive
    {
        None = 0,
        Optional = 1,
        Left = 2,
        Right = 3
    }
}
