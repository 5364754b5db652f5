using Newtonsoft.Json;
using Npgsql;
using Renraro.Actions;
using Action = Renraro.Model.Actions.Action;

namespace Pims.Dal
{
    /// <summary>The Actions table: stored actions (their elements as JSON).</summary>
    public class Actions : DalBase
    {
        public Actions(string connectionString) : base(connectionString)
        {
        }

        /// <summary>Stores a new action; returns (and sets) its id.</summary>
        public int InsertAction(Action action)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("INSERT INTO Actions (Caption, Definition) VALUES (@caption, '') RETURNING Id", connection);
            command.Parameters.AddWithValue("caption", (object)action.Caption ?? System.DBNull.Value);
            action.Id = (int)command.ExecuteScalar();
            using var update = new NpgsqlCommand("UPDATE Actions SET Definition = @definition WHERE Id = @id", connection);
            update.Parameters.AddWithValue("definition", JsonConvert.SerializeObject(action, ActionElementJsonConverter.Settings));
            update.Parameters.AddWithValue("id", action.Id);
            update.ExecuteNonQuery();
            return action.Id;
        }

        /// <summary>The action with the id, or null.</summary>
        public Action GetAction(int actionId)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Definition FROM Actions WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", actionId);
            var definition = command.ExecuteScalar() as string;
            return definition == null ? null : JsonConvert.DeserializeObject<Action>(definition, ActionElementJsonConverter.Settings);
        }
    }
}
