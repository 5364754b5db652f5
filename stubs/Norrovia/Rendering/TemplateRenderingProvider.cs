// Stand-in for the Norrovia host API: a renderer the host asks to render templates of the kinds it supports.

namespace Norrovia.Rendering
{
    public abstract class TemplateRenderingProvider
    {
        public abstract bool IsSupported(Template template);

        public abstract string Render(Template template);
    }
}
