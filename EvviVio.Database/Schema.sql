-- The back office database (SQLite), applied when the database file is new.
CREATE TABLE "USER" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "USER" TEXT NOT NULL UNIQUE,
    "NAME" TEXT NOT NULL,
    "PASSWORD" TEXT NOT NULL,
    "ADMIN" INTEGER NOT NULL DEFAULT 0,
    "ROWVERSION" BLOB
);
-- ROWVERSION changes with every write of the row, as SQL Server's rowversion does.
CREATE TRIGGER "USER_ROWVERSION_INSERT" AFTER INSERT ON "USER"
BEGIN UPDATE "USER" SET "ROWVERSION" = randomblob(8) WHERE "ID" = NEW."ID"; END;
CREATE TRIGGER "USER_ROWVERSION_UPDATE" AFTER UPDATE OF "USER", "NAME", "PASSWORD", "ADMIN" ON "USER"
BEGIN UPDATE "USER" SET "ROWVERSION" = randomblob(8) WHERE "ID" = NEW."ID"; END;

-- One menu per system a Bridge part signs in to (the type of Authentication.ValidateToken).
CREATE TABLE "MENU" (
    "ID" INTEGER PRIMARY KEY,
    "ORDER" INTEGER NOT NULL
);
INSERT INTO "MENU" ("ID", "ORDER") VALUES
    (1, 1), -- MySQL
    (2, 2), -- SQL Server
    (3, 3), -- Oracle
    (4, 4), -- PostgreSQL
    (5, 5), -- DB2
    (6, 6), -- Windows
    (7, 7), -- TFS
    (8, 8), -- Access
    (9, 9); -- MongoDB (AuthenticationSystem.SITE)

CREATE TABLE "ACCESS" (
    "USER_ID" INTEGER NOT NULL REFERENCES "USER" ("ID"),
    "MENU_ID" INTEGER NOT NULL REFERENCES "MENU" ("ID"),
    "ACCESS" INTEGER NOT NULL DEFAULT 0,
    PRIMARY KEY ("USER_ID", "MENU_ID")
);

CREATE TABLE "LICENSE" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "EMAIL" TEXT,
    "FIRSTNAME" TEXT,
    "LASTNAME" TEXT
);
