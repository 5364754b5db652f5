namespace Pims.Dal
{
    /// <summary>Writes feature definitions.</summary>
    public interface ITypesDB
    {
        int InsertCFeatureIntoDatabase(ICFeature feature);
        void UpdateCFeatureInDatabase(ICFeature feature);
    }
}
