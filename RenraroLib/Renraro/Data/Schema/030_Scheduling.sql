-- Scheduler (ElnoDex): tasks, the operations queued for it, its global settings and its log.
CREATE TABLE IF NOT EXISTS Tasks (
    Id serial PRIMARY KEY,
    FolderId int NULL,
    Name varchar(500) NULL,
    Description text NULL,
    Enabled boolean NOT NULL DEFAULT true,
    Triggers text NULL,
    ActionList text NULL,
    Settings text NULL,
    IsRunning boolean NOT NULL DEFAULT false,
    StartedUtc timestamptz NULL,
    LastResult int NULL,
    LastRunTime timestamptz NULL,
    LastRunDurationMs bigint NULL,
    CreatedDate timestamptz NOT NULL DEFAULT now(),
    CreatedBy varchar(200) NULL,
    ModifiedDate timestamptz NULL,
    ModifiedBy varchar(200) NULL
);

CREATE TABLE IF NOT EXISTS TaskOperations (
    Id serial PRIMARY KEY,
    OperationType int NOT NULL,
    TaskId int NULL,
    CreatedBy varchar(200) NULL,
    Created timestamptz NOT NULL DEFAULT now(),
    Enqueued timestamptz NULL,
    Completed timestamptz NULL,
    CompleteKind int NULL
);

CREATE TABLE IF NOT EXISTS TaskGlobalSettings (
    SettingName varchar(100) PRIMARY KEY,
    SettingValue int NOT NULL
);

CREATE TABLE IF NOT EXISTS TaskLog (
    Id bigserial PRIMARY KEY,
    Timestamp timestamptz NOT NULL,
    Source int NOT NULL,
    TaskId int NULL,
    LogLevel int NOT NULL,
    LogMessageKind varchar(200) NOT NULL,
    Message text NULL,
    Details text NULL
);

CREATE INDEX IF NOT EXISTS IX_TaskLog_TaskId ON TaskLog (TaskId);

-- Change logs of items and specifications; the scheduler's "delete old log entries" task
-- removes old rows (and binaries only an old item-log row refers to).
CREATE TABLE IF NOT EXISTS ItemsLog (
    Id bigserial PRIMARY KEY,
    Timestamp timestamptz NOT NULL DEFAULT now(),
    ItemId int NULL,
    FeatureId int NULL,
    ChangedBy varchar(200) NULL,
    Value text NULL,
    BinaryId uuid NULL
);

CREATE TABLE IF NOT EXISTS SpecsLog (
    Id bigserial PRIMARY KEY,
    Timestamp timestamptz NOT NULL DEFAULT now(),
    FeatureId int NULL,
    ChangedBy varchar(200) NULL,
    Value text NULL
);
