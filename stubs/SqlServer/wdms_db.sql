-- Stand-in for the ZK device software's own database (wdms_db): empty, with only the tables and
-- columns the application reads and deletes from. The device software, not this program, fills it.
CREATE TABLE [dbo].[userinfo] (
    [UserID] int NOT NULL,
    [badgenumber] nvarchar(20) NULL,
    PRIMARY KEY ([UserID])
)
GO
CREATE TABLE [dbo].[checkinout] (
    [UserID] int NOT NULL,
    [checkTime] datetime NOT NULL,
    [SN] nvarchar(20) NULL
)
GO
