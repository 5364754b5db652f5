namespace Renraro.Queries
{
    /// <summary>
    /// A saved query, named by id in scheduled query actions.
    /// </summary>
    public class PQuery
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
