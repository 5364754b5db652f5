namespace Renraro.Model
{
    public static class PermitsExtensions
    {
        /// <summary>Whether the permits hold every permit wanted.</summary>
        public static bool HasAccess(this Permits permits, Permits wanted) => (permits & wanted) == wanted;
    }
}
