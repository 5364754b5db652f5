-- System metadata: one row (see Renraro.Model.MetaData). No licence is installed.
CREATE TABLE IF NOT EXISTS Metadata (
    DatabaseVersion varchar(50) NOT NULL,
    MinimumRequiredVersion varchar(50) NULL,
    SystemIdentity uuid NOT NULL,
    License text NULL,
    Settings text NULL,
    BinaryStorage int NOT NULL DEFAULT 0,
    BinaryStorageServer varchar(500) NULL,
    BinaryStorageAPIKey uuid NULL
);
