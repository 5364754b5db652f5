using Npgsql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The AI value-generation templates, in table AiValueGenerationTemplates.</summary>
    public class AiValueGenerationTemplatesDb : DalBase
    {
        public AiValueGenerationTemplatesDb(string connectionString) : base(connectionString)
        {
        }

        /// <summary>The template; null when there is none with this id.</summary>
        public AiValueGenerationTemplate Get(int id)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Name, BaseFeatureId, FeatureId, PromptFormula FROM AiValueGenerationTemplates WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", id);
            using var reader = command.ExecuteReader();
            if (!reader.Read())
                return null;
            return new AiValueGenerationTemplate(id, reader.GetString(0), reader.GetInt32(1), reader.GetInt32(2), reader.IsDBNull(3) ? "" : reader.GetString(3));
        }
    }
}
