/*
 * Models an e-mail template as a subject, a body and an HTML flag, with value equality over all
 * three. The parameterized constructor and Clone go through init, which turns null text into empty
 * strings, while the parameterless constructor leaves both null.
 */
using System;
using Renraro.Localization;

namespace Renraro.Model
{
	public class MailTemplate : ICloneable, IEquatable<MailTemplate>
	{
		public MailTemplate()
		{
		}

		public MailTemplate(string subject, string body, bool isHtml)
		{
			init(subject, body, isHtml);
		}

		public string Subject { get; set; }

		public string Body { get; set; }

		public bool IsHtml { get; set; }


		public void init(string subject, string body, bool isHtml)
		{
			Subject = subject ?? "";
			Body = body ?? "";
			IsHtml = isHtml;
		}

		public object Clone()
		{
			return new MailTemplate(Subject, Body, IsHtml);
		}

		public MailTemplate CloneMailTemplate()
		{
			return Clone() as MailTemplate;
		}

		public override int GetHashCode()
		{
			// Only Body feeds the hash, so templates that differ just in subject or HTML flag
			// share a hash, and Equals still tells them apart.
			return Body.GetHashCode();
		}

		public bool Equals(MailTemplate other)
		{
			return (
				String.Compare(Subject, other.Subject, StringComparison.InvariantCulture) == 0 &&
				String.Compare(Body, other.Body, StringComparison.InvariantCulture) == 0 &&
				IsHtml == other.IsHtml
				);
		}

		public static MailTemplate CreateFromGui()
		{
			return new MailTemplate(LOC.TEXT(LOC.ID.Model_MailTemplate_CreateFromGui), "", true);
		}


		public override bool Equals(object other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// An exact type match is required, so an instance of a derived type never equals a
			// plain MailTemplate.
			if (other.GetType() != this.GetType()) return false;
			return Equals(other as MailTemplate);
		}
	}
}
