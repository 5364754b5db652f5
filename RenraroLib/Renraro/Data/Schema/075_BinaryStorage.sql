-- Where each binary's data is kept: 0 = in Binaries.Data, 1 = in the file StoragePath (see Metadata.BinaryStorage).
ALTER TABLE Binaries ADD COLUMN IF NOT EXISTS Storage int NOT NULL DEFAULT 0;
ALTER TABLE Binaries ADD COLUMN IF NOT EXISTS StoragePath varchar(1000) NULL;
