/*
 * Settings that can validate themselves and patch values from an existing ISettings.
 */
namespace Renraro.Model
{
    public interface ISettings
    {
        void PatchValues(ISettings existingValues);
        void Validate();
    }
}
