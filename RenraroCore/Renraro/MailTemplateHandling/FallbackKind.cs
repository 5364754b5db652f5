namespace Renraro.MailTemplateHandling
{
    /// <summary>What a default mail template falls back to when there is none in the language.</summary>
    public enum FallbackKind
    {
        /// <summary>No fallback: an empty template.</summary>
        None,
        /// <summary>The system language's (English) template.</summary>
        SystemFallback
    }
}
