/*
 * Holds one action parameter in client API form, converted by the action mapping methods.
 */
using Renraro.Actions;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Actions
{
	public class ApiActionParameter
	{
        /// <summary>
        /// Id is nullable, while CommandId, Order and the enums are not.
        /// </summary>
        public int? Id { get; set; }
        public int CommandId { get; set; }
        public int Order { get; set; }
        public ActionParameterType Parameter { get; set; }
        public string Value { get; set; }
        public string ExecuteScript { get; set; }
        public string Note { get; set; }
        public bool Ignore { get; set; }
        public ActionCommandType CommandType { get; set; }
    }
}
