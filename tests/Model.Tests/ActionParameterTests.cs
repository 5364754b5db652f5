using System.Collections.Generic;
using System.Linq;
using Pims.Api;
using Pims.Dal;
using Renraro.Actions;
using Renraro.Actions.DataAccess;
using Renraro.Api;
using Renraro.Model;
using Renraro.Model.Actions;
using Xunit;

namespace Model.Tests
{
    [Collection("database")]
    public class ActionParameterTests
    {
        private static readonly System.Lazy<string> database = new System.Lazy<string>(() => TestDatabase.Create("renraro_model_actions").ConnectionString);

        private static (TestSession session, TestTable table, TestListSorting sorting) setup()
        {
            var names = new[] { "ActionMapFrom", "ActionMapTo", "ActionMapScript", "ActionIgnore", "ActionTitle", "ActionMapAction", "ActionMapCommand", "Actions", "ActionMapNote" };
            var features = names.Select((n, i) => new CFeature { ID = 300 + i, Name = n, DataType = DataType.Label }).ToArray();
            var cache = new Cache(new CFeatures(features), new CLanguages(new[] { new CLanguage("en", "English", "en-US") }), new SettingsCache());
            var session = new TestSession(database.Value, cache, new UserExtended { Id = "anna", DataLanguage = "en" });
            var table = new TestTable { ConnectionString = session.ConnectionString };
            table.Columns.AddRange(features.Select(f => new Feature(f, new List<string>())));
            Feature actions = table.Columns.Single(c => c.Name == "Actions"), from = table.Columns.Single(c => c.Name == "ActionMapFrom");
            var command = new PRow(40, from, null);
            command[actions] = new ValueSingle(actions) { Item = 7 };   // the command belongs to action 7
            table.Rows.Add(command);
            var sorting = new TestListSorting();
            session.DAL.Table = table;
            session.DAL.ListSorting = sorting;
            return (session, table, sorting);
        }

        [Fact]
        public void Insert_StoresTheParameterUnderItsCommand_WithItsOrder()
        {
            var (session, table, sorting) = setup();
            var parameter = new ActionParameter { CommandId = 40, CommandType = ActionCommandType.Timer, Parameter = ActionParameterType.Timer_Milliseconds, Value = "500", Order = 2 };

            ActionParameter saved = new ActionParameterRepository(session).Insert(parameter);

            Assert.Equal((1000, 40, "500", ActionParameterType.Timer_Milliseconds), (saved.Id.Value, saved.CommandId, saved.Value, saved.Parameter));
            var row = table.Saved.Single();
            Assert.Equal("@Timer_Milliseconds", row.GetValue(table.Columns.Single(c => c.Name == "ActionMapTo")).AsValueSingle.String);
            var (order, parentId) = sorting.Orders.Single();
            Assert.Equal((7, 1000, 2, 40), (order.CatalogItemId, order.ItemId, order.Order, parentId));
        }

        [Fact]
        public void Insert_RefusesParametersTheCommandDoesNotTake_AndUnknownCommands()
        {
            var (session, _, _) = setup();
            var repository = new ActionParameterRepository(session);

            Assert.Throws<ActionsArgumentException>(() => repository.Insert(new ActionParameter { CommandId = 40, CommandType = ActionCommandType.Timer, Parameter = ActionParameterType.SendMail_To, Value = "x" }));
            Assert.Throws<ActionCommandNotImplementedException>(() => repository.Insert(new ActionParameter { CommandId = 41, CommandType = ActionCommandType.Timer, Parameter = ActionParameterType.Timer_Milliseconds }));
        }
    }
}
