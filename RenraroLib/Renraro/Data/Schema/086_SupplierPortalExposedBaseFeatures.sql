-- Supplier portal: base features exposed to suppliers and their display names per language.
CREATE TABLE IF NOT EXISTS SupplierPortalExposedBaseFeatures (
    Id serial PRIMARY KEY,
    BaseFeatureId int NOT NULL,
    CategoryFeatureId int NULL,
    KeyFeatureId int NULL,
    SearchId uuid NULL,
    ViewsFeatureId int NULL,
    FilterFeatureId int NULL
);

CREATE TABLE IF NOT EXISTS SupplierPortalExposedBaseFeatureNames (
    ExposedBaseFeatureId int NOT NULL REFERENCES SupplierPortalExposedBaseFeatures (Id) ON DELETE CASCADE,
    Language varchar(20) NOT NULL,
    Name varchar(500) NOT NULL
);
