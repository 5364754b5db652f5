namespace Renraro.Import
{
    /// <summary>Which part of the product runs an import, an export or a report.</summary>
    public enum Invoker
    {
        UI,
        Renraro,
        ApplicationServer,
        Scheduler
    }
}
