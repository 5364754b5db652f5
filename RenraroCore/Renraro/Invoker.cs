namespace Renraro
{
    /// <summary>Which part of the product runs an action, an import or a report.</summary>
    public enum Invoker
    {
        UI,
        Renraro,
        RENRARO = Renraro,
        RENRARO_WCF,
        ApplicationServer,
        Job,
        Scheduler,
        ActionExecutionOrchestration,
    }
}
