using System;
using Pims;
using Pims.Dal;
using Renraro.Api;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Renraro.Security;

namespace Model.Tests
{
    /// <summary>
    /// A logged-on session on a test database. The product's own SesInfo refuses to connect
    /// without a licence (and none is made), so the logic is driven through this session, built
    /// from the product's DAL and cache classes.
    /// </summary>
    public class TestSession : ISesInfo
    {
        public TestSession(string connectionString, ICache cache, ICommonUserInfo user, IPimsLicense license = null)
        {
            ConnectionString = connectionString;
            DAL = new DAL(connectionString);
            Cache = cache;
            CommonUserInfo = user;
            License = license ?? new TestLicense();
        }

        public string ConnectionString { get; }
        public DAL DAL { get; }
        public ICache Cache { get; }
        public SessionSettings Settings { get; } = new SessionSettings();
        ISessionSettings ISesInfo.Settings => Settings;
        public IPimsLicense License { get; }
        public ICommonUserInfo CommonUserInfo { get; }
        public IApplicationPermission ApplicationPermission => new ApplicationPermission(CommonUserInfo?.UserInfo?.Roles);

        public AccessValidationResult ValidateAccess() => new AccessValidationResult(false, null);

        public void LogonUserFromToken(string token, UserAccessType accessType, AuditSource source, string location)
            => throw new NotSupportedException();
    }
}
