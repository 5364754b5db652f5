-- Supplier portal: general settings (one row), organizations' data languages.
CREATE TABLE IF NOT EXISTS SupplierPortal (
    Id serial PRIMARY KEY,
    WebClientUrl varchar(1000) NULL,
    SmtpServerId uuid NULL,
    ServiceUrl varchar(1000) NULL,
    SupplierIdentifierFeatureId int NULL,
    PrimaryColor varchar(50) NULL,
    SecondaryColor varchar(50) NULL,
    Settings text NULL
);

CREATE TABLE IF NOT EXISTS OrganizationLanguages (
    Id serial PRIMARY KEY,
    OrganizationId int NOT NULL,
    Language varchar(20) NOT NULL
);
