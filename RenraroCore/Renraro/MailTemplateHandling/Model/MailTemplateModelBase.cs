using System.Collections.Generic;
using System.Linq;

namespace Renraro.MailTemplateHandling.Model
{
    /// <summary>
    /// The values a mail template can show, by tag ("{Group.Name}"). Values are set by the
    /// derived models; a tag with no value renders as empty text.
    /// </summary>
    public abstract class MailTemplateModelBase
    {
        private readonly List<(TemplateTag tag, string value, bool isHtml)> values = new List<(TemplateTag, string, bool)>();

        protected void Set(string group, string name, string value, bool isHtml = false)
        {
            string tag = "{" + group + "." + name + "}";
            values.RemoveAll(v => v.tag.Tag == tag);
            values.Add((new TemplateTag(group + " " + name, tag), value ?? "", isHtml));
        }

        public IEnumerable<TemplateTag> GetTemplateTagsFlatten() => values.Select(v => v.tag);

        internal IEnumerable<(TemplateTag tag, string value, bool isHtml)> Values => values;
    }
}
