using System;

namespace Renraro.Model
{
	/// <summary>
	/// Icon of a section: a kind and the kind's value (for example an image id).
	/// </summary>
	public class Icon
	{
		public string IconType { get; set; }
		public string Value { get; set; }

		public Icon(string iconType, string value)
		{
			IconType = iconType;
			Value = value;
		}

		public void Validate()
		{
			if (string.IsNullOrWhiteSpace(IconType))
				throw new ArgumentException("IconType");
		}
	}
}
