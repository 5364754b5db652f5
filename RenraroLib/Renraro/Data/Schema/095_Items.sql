-- The item store: feature definitions, items (standard and supplier items) and their values.
CREATE TABLE IF NOT EXISTS Features (
    Id int PRIMARY KEY,
    Name varchar(200) NOT NULL UNIQUE,
    ParentId int NOT NULL DEFAULT 0,
    BaseFeatureId int NOT NULL DEFAULT 0,
    DataType int NOT NULL,
    SelectValues boolean NOT NULL DEFAULT false,
    LocalizableValues boolean NOT NULL DEFAULT false,
    MultiValues boolean NOT NULL DEFAULT false,
    AllowHierarchy boolean NOT NULL DEFAULT false
);
CREATE TABLE IF NOT EXISTS Items (
    Id serial PRIMARY KEY,
    BaseFeatureId int NOT NULL,
    ParentId int NOT NULL DEFAULT 0,
    SupplierId int NULL,
    Repository int NOT NULL DEFAULT 0,
    PermitId int NOT NULL DEFAULT 0
);
-- One row per single value: Language '' for language-invariant values, Sequence orders multi-values.
CREATE TABLE IF NOT EXISTS ItemValues (
    ItemId int NOT NULL REFERENCES Items (Id) ON DELETE CASCADE,
    FeatureId int NOT NULL,
    Language varchar(10) NOT NULL DEFAULT '',
    Sequence int NOT NULL DEFAULT 0,
    Value text NULL,
    BinaryId uuid NULL,
    SelectedItemId int NULL
);
CREATE INDEX IF NOT EXISTS IX_ItemValues_Item ON ItemValues (ItemId, FeatureId);
