using Pims;

/// <summary>
/// The session the tool holds after a successful licence check (SesInfoFactory refuses one without a licence,
/// and none is made): the product's SesInfo with what Connect sets once the check has passed (connection
/// string, data access, the cache loaded from the test database), set here in test code.
/// </summary>
class TestSesInfo : SesInfo
{
    public TestSesInfo(string connectionString)
    {
        set(nameof(ConnectionString), connectionString);
        set(nameof(DAL), new Pims.Dal.DAL(connectionString));
        set(nameof(Cache), Renraro.Api.Cache.Load(connectionString));
    }

    private void set(string property, object value)
    {
        typeof(SesInfo).GetProperty(property).SetValue(this, value);
    }
}
