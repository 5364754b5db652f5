-- Index statistics (pgstatindex) for the scheduler's rebuild-indices task.
CREATE EXTENSION IF NOT EXISTS pgstattuple;
