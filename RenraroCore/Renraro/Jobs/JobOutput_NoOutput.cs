namespace Renraro.Jobs
{
    /// <summary>Placeholder output of an action that produced nothing.</summary>
    public class JobOutput_NoOutput : JobOutputBase
    {
    }
}
