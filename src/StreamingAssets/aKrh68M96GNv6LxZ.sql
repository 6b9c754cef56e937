-- The KPI dialog records database (KPIHelper): one row per dialog answer, removed once sent.
CREATE TABLE brZQBL3FgNqJ (QGThLsJ9UUv5 TEXT PRIMARY KEY, ps9gPbYv2Gum TEXT, GsqeXNpM5Pof TEXT, MPHYArij7CiC TEXT);
