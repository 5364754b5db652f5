-- Actions queue: actions queued by events, its log, and the running queue instances (alive markers);
-- and the stored actions the Actions engine runs.
CREATE TABLE IF NOT EXISTS Actions (
    Id serial PRIMARY KEY,
    Caption varchar(500) NULL,
    Definition text NOT NULL
);

CREATE TABLE IF NOT EXISTS ActionsExecutionQueue (
    Id serial PRIMARY KEY,
    ActionId int NOT NULL,
    ActionInput text NULL,
    BatchId uuid NULL,
    CreatedBy varchar(200) NULL,
    Created timestamptz NOT NULL DEFAULT now(),
    Status int NOT NULL DEFAULT 0,
    StatusChanged timestamptz NULL,
    InstanceId int NULL
);

CREATE INDEX IF NOT EXISTS IX_ActionsExecutionQueue_Status ON ActionsExecutionQueue (Status, Id);

CREATE TABLE IF NOT EXISTS ActionsExecutionQueueLog (
    Id bigserial PRIMARY KEY,
    Timestamp timestamptz NOT NULL,
    Source int NOT NULL,
    LogLevel int NOT NULL,
    LogMessageKind varchar(200) NOT NULL,
    Message text NULL,
    Details text NULL,
    ActionsExecutionQueueId int NULL
);

CREATE TABLE IF NOT EXISTS ActionsExecutionInstance (
    Id serial PRIMARY KEY,
    Status int NOT NULL DEFAULT 0,
    Created timestamptz NOT NULL DEFAULT now(),
    LastAlive timestamptz NOT NULL DEFAULT now()
);
