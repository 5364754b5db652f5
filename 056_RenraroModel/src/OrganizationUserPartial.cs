/*
 * Lightweight user record carrying only id, name and the two language preferences, with a
 * parameterless constructor and one that sets all four.
 */
using Renraro.Localization;
using Renraro.Lib.Standard;

namespace Renraro.Model
{
	public class OrganizationUserPartial
	{
		public int Id { get; set; } //Not null
		public string Name { get; set; } //Not null
		public UserInterfaceLanguage InterfaceLanguage { get; set; }
		public string DataLanguage { get; set; }

        public OrganizationUserPartial() { }
		public OrganizationUserPartial(int id, string name, UserInterfaceLanguage interfaceLanguage, string dataLanguage)
		{
			Id = id;
			Name = name;
			InterfaceLanguage = interfaceLanguage;
			DataLanguage = dataLanguage;
		}
	}
}
