-- Stand-in for the DTK device software's own database (TAWebData): empty, with only the table and
-- columns the application reads and deletes from. The device software, not this program, fills it.
CREATE TABLE [dbo].[tblData] (
    [CardNo] nvarchar(20) NULL,
    [OfficePunch] datetime NULL,
    [ID_NO] nvarchar(20) NULL,
    [SrNo] nvarchar(20) NULL
)
GO
