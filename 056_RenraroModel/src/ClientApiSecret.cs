/*
 * Holds a client API key as settings that accept any value and can take a missing key from earlier
 * settings.
 */
namespace Renraro.Model
{
    public class ClientApiSecret : ISettings
    {
        public string Key { get; set; }

        public ClientApiSecret(string key)
        {
            this.Key = key;
        }

        public void Validate() { }

        public void PatchValues(ISettings existingValues)
        {
            ClientApiSecret existing = existingValues as ClientApiSecret;

            // A null key takes the existing key; null input, or input that is not a
            // ClientApiSecret, leaves it null.
            this.Key = this.Key ?? existing?.Key;
        }
    }
}
