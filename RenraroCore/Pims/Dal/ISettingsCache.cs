using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>Stored settings objects by type.</summary>
    public interface ISettingsCache
    {
        T Get<T>() where T : class, ISettings;
    }
}
