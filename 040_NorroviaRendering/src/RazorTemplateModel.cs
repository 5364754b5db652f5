/*
 * Holds a settable Data value and a Template that only this assembly assigns.
 */
namespace Norrovia.Rendering
{
    public class RazorTemplateModel<T>
    {
        public T Data { get; set; }

        internal void SetTemplate(Template t)
        {
            Template = t;
        }

        public Template Template { get; private set; }
    }
}
