-- Stand-in for the Norrovia host database: the scheduler's task table (unquoted names, so the
-- host's SQL "ScheduledTask"/"TaskAssembly" finds it).
CREATE TABLE IF NOT EXISTS ScheduledTask (
    TaskID SERIAL PRIMARY KEY,
    TaskName VARCHAR(255) NOT NULL,
    TaskAssembly VARCHAR(255) NOT NULL DEFAULT '',
    TaskTarget VARCHAR(255) NOT NULL DEFAULT '',
    TaskMinute INT NOT NULL DEFAULT 0,
    TaskBegin TIMESTAMP NOT NULL,
    TaskEnd TIMESTAMP NOT NULL,
    TaskActivation INT NOT NULL DEFAULT 0,
    TaskAddInSettings TEXT NOT NULL DEFAULT '',
    TaskEnabled BOOLEAN NOT NULL DEFAULT TRUE,
    TaskPreviousRuntime TIMESTAMP NULL,
    TaskLastRunState INT NOT NULL DEFAULT 0
);
