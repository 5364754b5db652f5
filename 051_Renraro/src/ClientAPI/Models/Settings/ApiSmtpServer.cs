/*
 * Identifies an SMTP server connection by its Guid alone.
 */
using System;

namespace Renraro.ClientAPI.Models.Settings
{
	public class ApiSmtpServer
	{
		public Guid Id { get; set; }
	}
}
