using System;
using Model.Tests;
using Pims;
using Pims.Dal;
using Renraro.Api;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Renraro.Security;

namespace Scheduler.Tests
{
    /// <summary>
    /// The session the tasks hold after a successful licence check (SesInfoFactory refuses one
    /// without a licence, and none is made), built from the product's DAL and cache classes.
    /// </summary>
    public class TestSession : ISesInfo
    {
        public TestSession(string connectionString, Guid? contentStoreTenantId = null)
        {
            ConnectionString = connectionString;
            DAL = new DAL(connectionString);
            Cache = new Cache(new CFeaturesDb(connectionString).Load(), new CLanguages(new[] { new CLanguage("en", "English", "en-US") }), new SettingsCache());
            CommonUserInfo = new UserExtended { Id = "tester", Name = "Tester", DataLanguage = "EN" };
            License = new TestLicense { ContentStoreTenantId = contentStoreTenantId };
        }

        public string ConnectionString { get; }
        public DAL DAL { get; }
        public ICache Cache { get; }
        public ISessionSettings Settings { get; } = new SessionSettings();
        public IPimsLicense License { get; }
        public ICommonUserInfo CommonUserInfo { get; }
        public IApplicationPermission ApplicationPermission => new ApplicationPermission(CommonUserInfo?.UserInfo?.Roles);

        public AccessValidationResult ValidateAccess() => new AccessValidationResult(false, null);

        public void LogonUserFromToken(string token, UserAccessType accessType, AuditSource source, string location)
            => throw new NotSupportedException();
    }
}
