/*
 * Plain data holder pairing a string Id with a View string.
 */
using Newtonsoft.Json;

namespace Renraro.ClientAPI.Models
{
    public class Feature
    {
        public string Id { get; set; }
        public string View { get; set; }
    }
}
