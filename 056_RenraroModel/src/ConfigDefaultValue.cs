/*
 * Holds a per-language default value for a configuration entry, with an optional item id and a
 * value of any type. ItemId starts at -1, and only the first two constructors overwrite it.
 */
namespace Renraro.Model
{
    public class ConfigDefaultValue
    {
        public int ItemId { get; set; } = -1;
        public int? Id { get; set; }
        public int ConfigId { get; set; }
        public int ConfigRefId { get; set; }
        public string Language { get; set; }
        public object DefaultValue { get; set; }

        /// <summary>
        /// Leaves Id null.
        /// </summary>
        public ConfigDefaultValue(int configId, int configRefId, string language, int itemId, object defaultValue)
        {
            ItemId = itemId;
            ConfigId = configId;
            ConfigRefId = configRefId;
            Language = language;
            DefaultValue = defaultValue;
        }

        public ConfigDefaultValue(int? id, int configId, int configRefId, string language, int itemId, object defaultValue)
        {
            Id = id;
            ConfigId = configId;
            ConfigRefId = configRefId;
            Language = language;
            ItemId = itemId;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// Takes no item id, so ItemId stays -1; for example, new ConfigDefaultValue(5, 2, 9, "en",
        /// x) has ItemId -1 and Id 5.
        /// </summary>
        public ConfigDefaultValue(int id, int configId, int configRefId, string language, object defaultValue)
        {
            Id = id;
            ConfigId = configId;
            ConfigRefId = configRefId;
            Language = language;
            DefaultValue = defaultValue;
        }
    }
}
