-- Application Server: jobs, their operations, global settings (and alive marker), log, and the
-- binaries jobs read and write.
CREATE TABLE IF NOT EXISTS Jobs (
    Id serial PRIMARY KEY,
    Name varchar(500) NULL,
    CreatedBy varchar(200) NULL,
    Created timestamptz NOT NULL DEFAULT now(),
    Status int NOT NULL,
    Progress smallint NULL,
    Started timestamptz NULL,
    Completed timestamptz NULL,
    DurationMs bigint NULL,
    ErrorMessage text NULL,
    Settings text NULL,
    ActionList text NOT NULL,
    Result text NULL
);

CREATE TABLE IF NOT EXISTS JobOperations (
    Id serial PRIMARY KEY,
    JobId int NULL,
    OperationType int NOT NULL,
    CreatedBy varchar(200) NULL,
    Created timestamptz NOT NULL DEFAULT now(),
    Completed timestamptz NULL,
    Failed boolean NOT NULL DEFAULT false,
    ErrorMessage text NULL
);

CREATE TABLE IF NOT EXISTS JobGlobalSettings (
    SettingName varchar(100) PRIMARY KEY,
    SettingValue text NULL,
    Modified timestamptz NOT NULL DEFAULT now()
);

CREATE TABLE IF NOT EXISTS JobLog (
    Id bigserial PRIMARY KEY,
    Timestamp timestamptz NOT NULL,
    Source int NOT NULL,
    JobId int NULL,
    LogLevel int NOT NULL,
    LogMessageKind varchar(200) NOT NULL,
    Message text NULL,
    Details text NULL
);

CREATE INDEX IF NOT EXISTS IX_JobLog_JobId ON JobLog (JobId);

CREATE TABLE IF NOT EXISTS Binaries (
    Id uuid PRIMARY KEY,
    FileName varchar(500) NULL,
    FileSize bigint NOT NULL,
    Data bytea NOT NULL,
    Created timestamptz NOT NULL DEFAULT now()
);
