namespace Renraro.MailTemplateHandling.Model
{
    /// <summary>A placeholder of a mail template: its display name and the tag written in the template, e.g. "{Company.Name}".</summary>
    public class TemplateTag
    {
        public TemplateTag(string name, string tag)
        {
            Name = name;
            Tag = tag;
        }

        public string Name { get; }
        public string Tag { get; }
    }
}
