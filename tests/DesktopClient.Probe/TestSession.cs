using System;
using Pims;
using Pims.Dal;
using Renraro.Api;
using Renraro.Model;
using Renraro.Model.AuditLog;

/// <summary>
/// The session the client holds after a successful licence check (SesInfoFactory refuses one without a
/// licence, and none is made), built from the product's DAL class; its user is read by SES.SesInfo.Open.
/// </summary>
class TestSession : ISesInfo
{
    private readonly bool mAccess;

    public TestSession(string connectionString, bool access)
    {
        ConnectionString = connectionString;
        DAL = new DAL(connectionString);
        mAccess = access;
    }

    public string ConnectionString { get; }
    public DAL DAL { get; }
    public ICache Cache => null;
    public ISessionSettings Settings => null;
    public Renraro.Security.IPimsLicense License => null;
    public ICommonUserInfo CommonUserInfo => null;
    public IApplicationPermission ApplicationPermission => null;

    public AccessValidationResult ValidateAccess() => new AccessValidationResult(!mAccess, mAccess ? null : "No access.");

    public void LogonUserFromToken(string token, UserAccessType accessType, AuditSource source, string location)
        => throw new NotSupportedException();
}
