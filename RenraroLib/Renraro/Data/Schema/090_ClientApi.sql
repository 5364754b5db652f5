-- Client REST API (050): settings documents by type name.
CREATE TABLE IF NOT EXISTS Settings (
    Name varchar(200) PRIMARY KEY,
    Value text NOT NULL
);

-- Users, as far as the client API's settings routes read and write them.
CREATE TABLE IF NOT EXISTS Users (
    UserId varchar(200) PRIMARY KEY,
    Name varchar(500) NULL,
    Email varchar(500) NULL,
    IsActive boolean NOT NULL DEFAULT true
);
ALTER TABLE Users ADD COLUMN IF NOT EXISTS ChangePasswordRequired boolean NOT NULL DEFAULT false;

-- Searches shared by all users.
CREATE TABLE IF NOT EXISTS GlobalSectionSearches (
    Id serial PRIMARY KEY,
    Name varchar(500) NULL,
    SectionId int NULL,
    Query text NULL,
    ModifiedBy varchar(200) NULL,
    ModifiedDate timestamp NULL
);

-- Connections to remote systems (SMTP servers, web services, ...).
CREATE TABLE IF NOT EXISTS RemoteConnections (
    Id uuid PRIMARY KEY,
    DeploymentId uuid NULL,
    Type int NOT NULL,
    Name varchar(500) NULL,
    ConnectionInfo text NULL,
    CreatedBy varchar(200) NULL,
    CreatedDate timestamp NOT NULL DEFAULT now(),
    ModifiedBy varchar(200) NULL,
    ModifiedDate timestamp NOT NULL DEFAULT now()
);
