-- TAWeb database schema and seed rows: T-SQL for Microsoft SQL Server.
-- Every table and column the application's code reads or writes, the keys it relies on,
-- the scalar function dbo.GetAIntFromStoredProc and the rows a new install needs.
-- Run once against an empty TAWeb catalog. Licence (TAWebAdmin) and device databases
-- (wdms_db, TAWebData) are not part of this file.

-- Masters: code first, name second (several pages read them by position).
CREATE TABLE [dbo].[tblCompany] (
    [CompanyCode] nvarchar(20) NOT NULL,
    [CompanyName] nvarchar(100) NULL,
    [CompanyAddress] nvarchar(500) NULL,
    [PANNUM] nvarchar(50) NULL,
    [TANNUMBER] nvarchar(50) NULL,
    PRIMARY KEY ([CompanyCode])
)
GO

CREATE TABLE [dbo].[tblDepartment] (
    [DepartmentCode] nvarchar(20) NOT NULL,
    [DepartmentName] nvarchar(100) NULL,
    [DepartmentHead] nvarchar(100) NULL,
    [Email_ID] nvarchar(100) NULL,
    PRIMARY KEY ([DepartmentCode])
)
GO

-- The "Section" master.
CREATE TABLE [dbo].[tblDivision] (
    [DivisionCode] nvarchar(20) NOT NULL,
    [DivisionName] nvarchar(100) NULL,
    PRIMARY KEY ([DivisionCode])
)
GO

CREATE TABLE [dbo].[tblGrade] (
    [GradeCode] nvarchar(20) NOT NULL,
    [GradeName] nvarchar(100) NULL,
    PRIMARY KEY ([GradeCode])
)
GO

CREATE TABLE [dbo].[tblCatagory] (
    [CAT] nvarchar(20) NOT NULL,
    [CatagoryName] nvarchar(100) NULL,
    PRIMARY KEY ([CAT])
)
GO

-- Times are stored on the date 1899-12-30 and read back as DateTime; durations in minutes.
CREATE TABLE [dbo].[tblShiftMaster] (
    [Shift] nvarchar(20) NOT NULL,
    [StartTime] datetime NULL,
    [EndTime] datetime NULL,
    [LunchTime] datetime NULL,
    [LunchDuration] int NULL,
    [LunchEndTime] datetime NULL,
    [OTStartAfter] int NULL,
    [OTDeductHrs] int NULL,
    [LunchDeduction] int NULL,
    [ShiftPosition] nvarchar(10) NULL,
    [ShiftDuration] int NULL,
    [OTDeductAfter] int NULL,
    PRIMARY KEY ([Shift])
)
GO

-- Reason master (no key: the page allows the same reason twice).
CREATE TABLE [dbo].[tblRM] (
    [Reason] nvarchar(500) NULL
)
GO

CREATE TABLE [dbo].[tblEmployee] (
    [Paycode] nvarchar(20) NOT NULL,
    [PresentCardNo] nvarchar(20) NULL,
    [EmpName] nvarchar(100) NULL,
    [GuardianName] nvarchar(100) NULL,
    [CompanyCode] nvarchar(20) NULL,
    [DepartmentCode] nvarchar(20) NULL,
    [DivisionCode] nvarchar(20) NULL,
    [GradeCode] nvarchar(20) NULL,
    [CAT] nvarchar(20) NULL,
    [Designation] nvarchar(100) NULL,
    [E_Mail1] nvarchar(100) NULL,
    [Qualification] nvarchar(100) NULL,
    [Experience] nvarchar(100) NULL,
    [DateOfJoin] datetime NULL,
    [DateOfBirth] datetime NULL,
    [BloodGroup] nvarchar(10) NULL,
    [IsMarried] nvarchar(5) NULL,
    [Sex] nvarchar(5) NULL,
    [BankAcc] nvarchar(50) NULL,
    [Address1] nvarchar(500) NULL,
    [PinCode1] nvarchar(20) NULL,
    [Telephone1] nvarchar(50) NULL,
    [Address2] nvarchar(500) NULL,
    [PinCode2] nvarchar(20) NULL,
    [Telephone2] nvarchar(50) NULL,
    [Active] nvarchar(5) NULL,
    [LeavingDate] datetime NULL,
    [LeavingReason] nvarchar(500) NULL,
    [ResignDate] datetime NULL,
    [WebPassword] nvarchar(50) NULL,
    PRIMARY KEY ([Paycode])
)
GO

-- Minutes in PermisLateArrival, PermisEarlyDeprt, Half and Time. No CompanyCode, DepartmentCode
-- or Active here: DataProcess joins this table with tblEmployee and names those unqualified.
CREATE TABLE [dbo].[tblEmployeeShiftMaster] (
    [Paycode] nvarchar(20) NOT NULL,
    [CardNo] nvarchar(20) NULL,
    [Shift] nvarchar(20) NULL,
    [ShiftType] nvarchar(5) NULL,
    [FirstOffDay] nvarchar(10) NULL,
    [SecondOffDay] nvarchar(10) NULL,
    [SecondOffType] nvarchar(5) NULL,
    [Alternate_Off_Days] nvarchar(10) NULL,
    [PermisLateArrival] int NULL,
    [PermisEarlyDeprt] int NULL,
    [IsTimeLossAllowed] nvarchar(5) NULL,
    [IsHalfDay] nvarchar(5) NULL,
    [Half] int NULL,
    [IsOT] nvarchar(5) NULL,
    [OTRate] decimal(10,2) NULL,
    [Time] int NULL,
    [IsRoundTheClockWork] nvarchar(5) NULL,
    [IsPunchAll] nvarchar(5) NULL,
    [InOnly] nvarchar(5) NULL,
    [TWO] nvarchar(5) NULL,
    [IsOutWork] nvarchar(5) NULL,
    [PunchRequired] nvarchar(20) NULL,
    PRIMARY KEY ([Paycode])
)
GO

-- Approval levels per employee. The level-head page inserts 12 values without a column list
-- (Paycode, L1-L4, three '' for L5, L6 and Password, then the four flags): keep this column order.
-- The employee page inserts only Paycode, Password, IsReport; the flags read back default to 'N'.
CREATE TABLE [dbo].[tblET] (
    [Paycode] nvarchar(20) NOT NULL,
    [L1] nvarchar(20) NULL,
    [L2] nvarchar(20) NULL,
    [L3] nvarchar(20) NULL,
    [L4] nvarchar(20) NULL,
    [L5] nvarchar(20) NULL,
    [L6] nvarchar(20) NULL,
    [Password] nvarchar(50) NULL,
    [IsLevelHead] nvarchar(5) NULL DEFAULT ('N'),
    [IsReport] nvarchar(5) NULL,
    [IsLeave] nvarchar(5) NULL DEFAULT ('N'),
    [IsTravel] nvarchar(5) NULL DEFAULT ('N'),
    PRIMARY KEY ([Paycode])
)
GO

-- Web logins. UserType 'A' admin / 'D' department head; Auth_Dept and Auth_Comp are
-- comma-separated codes, '' for none selected. The other columns are Y/N menu rights.
CREATE TABLE [dbo].[tblUser] (
    [User_R] nvarchar(50) NOT NULL,
    [Password] nvarchar(50) NULL,
    [UserType] nvarchar(5) NULL,
    [Auth_Dept] nvarchar(2000) NULL,
    [Auth_Comp] nvarchar(2000) NULL,
    [Main] nvarchar(5) NULL,
    [Company] nvarchar(5) NULL,
    [Department] nvarchar(5) NULL,
    [Section] nvarchar(5) NULL,
    [Grade] nvarchar(5) NULL,
    [Category] nvarchar(5) NULL,
    [Shift] nvarchar(5) NULL,
    [Employee] nvarchar(5) NULL,
    [DataProcess] nvarchar(5) NULL,
    [RegisterCreation] nvarchar(5) NULL,
    [RegisterUpdation] nvarchar(5) NULL,
    [BackDateProcess] nvarchar(5) NULL,
    [Reports] nvarchar(5) NULL,
    [Admin] nvarchar(5) NULL,
    [UserPrevilege] nvarchar(5) NULL,
    [Verification] nvarchar(5) NULL,
    [V_Transaction] nvarchar(5) NULL,
    [Holiday] nvarchar(5) NULL,
    [Manual_Attendance] nvarchar(5) NULL,
    [Leave] nvarchar(5) NULL,
    [LeaveMaster] nvarchar(5) NULL,
    [LeaveAccural] nvarchar(5) NULL,
    [LeaveApplication] nvarchar(5) NULL,
    [LeaveAccuralAuto] nvarchar(5) NULL,
    [TimeOfficeSetup] nvarchar(5) NULL,
    PRIMARY KEY ([User_R])
)
GO

-- Login-page message: the login page shows the first column of the first row.
CREATE TABLE [dbo].[tblGeneralMessage] (
    [Content] nvarchar(4000) NULL
)
GO

-- Time-office setup; the code reads the row with the highest SetupID. SetupID is compared as
-- a quoted literal ('1') and as CAST(SetupID AS int): an int column serves both. Durations in minutes.
CREATE TABLE [dbo].[tblSetup] (
    [SetupID] int NOT NULL,
    [IsOTOutMinusShiftEndTime] nvarchar(5) NULL,
    [IsOTWrkgHrsMinusShiftHrs] nvarchar(5) NULL,
    [PermisLateArr] int NULL,
    [PermisEarlyDep] int NULL,
    [IsOTAll] nvarchar(5) NULL,
    [IsHalfDay] nvarchar(5) NULL,
    [IsOutWork] nvarchar(5) NULL,
    [Half] int NULL,
    [Time] int NULL,
    [OTRound] nvarchar(5) NULL,
    [IsAWA] nvarchar(5) NULL,
    [IsAHA] nvarchar(5) NULL,
    PRIMARY KEY ([SetupID])
)
GO

-- Leave and travel approval settings: one row, replaced by delete + insert. Day counts are
-- written as text (possibly '') and read with Int32.Parse, so they are int.
CREATE TABLE [dbo].[tblLeaveSetting] (
    [IsAutoApproval] nvarchar(5) NULL,
    [L1AA] int NULL,
    [L2AA] int NULL,
    [L3AA] int NULL,
    [L4AA] int NULL,
    [IsFMA] nvarchar(5) NULL,
    [IsTravel] nvarchar(5) NULL,
    [L1TRA] int NULL,
    [L2TRA] int NULL,
    [IsAutoReject] nvarchar(5) NULL,
    [AutoRejectDays] int NULL,
    [PTPaycode1] nvarchar(20) NULL,
    [PTPaycode2] nvarchar(20) NULL,
    [PTPaycode3] nvarchar(20) NULL,
    [PTPaycode4] nvarchar(20) NULL,
    [IsTravelToHOD] nvarchar(5) NULL
)
GO

-- One row; the main page loads LeaveYear.
CREATE TABLE [dbo].[tblSystemPolicy] (
    [LeaveYear] int NULL
)
GO

-- Attendance register, one row per employee and day. Minutes in the int columns. The *Value
-- and LeaveAmount columns hold 0, 0.5 or 1 and are compared as the text "1"/"0" and read with
-- int.Parse, so they are float (a decimal would read back as "1.00").
CREATE TABLE [dbo].[tblTimeRegister] (
    [Paycode] nvarchar(20) NOT NULL,
    [DateOffice] datetime NOT NULL,
    [ShiftStartTime] datetime NULL,
    [ShiftEndTime] datetime NULL,
    [LunchStartTime] datetime NULL,
    [LunchEndTime] datetime NULL,
    [HoursWorked] int NULL,
    [ExcLunchHours] int NULL,
    [OtDuration] int NULL,
    [EarlyArrival] int NULL,
    [EarlyDeparture] int NULL,
    [LateArrival] int NULL,
    [LunchEarlyDeparture] int NULL,
    [LunchLateArrival] int NULL,
    [TotalLossHrs] int NULL,
    [Status] nvarchar(30) NULL,
    [LeaveType1] nvarchar(20) NULL,
    [LeaveType2] nvarchar(20) NULL,
    [FirstHalfLeaveCode] nvarchar(20) NULL,
    [SecondHalfLeaveCode] nvarchar(20) NULL,
    [Reason] nvarchar(500) NULL,
    [Shift] nvarchar(20) NULL,
    [ShiftAttended] nvarchar(20) NULL,
    [In1] datetime NULL,
    [In2] datetime NULL,
    [Out1] datetime NULL,
    [Out2] datetime NULL,
    [In1Mannual] nvarchar(5) NULL,
    [In2Mannual] nvarchar(5) NULL,
    [Out1Mannual] nvarchar(5) NULL,
    [Out2Mannual] nvarchar(5) NULL,
    [PresentValue] float NULL,
    [AbsentValue] float NULL,
    [Holiday_Value] float NULL,
    [WO_Value] float NULL,
    [LeaveValue] float NULL,
    [LeaveType] nvarchar(5) NULL,
    [LeaveCode] nvarchar(20) NULL,
    [LeaveAmount] float NULL,
    [LeaveAmount1] float NULL,
    [LeaveAmount2] float NULL,
    [LeaveAprDate] datetime NULL,
    [Voucher_No] nvarchar(20) NULL,
    PRIMARY KEY ([Paycode], [DateOffice])
)
GO

-- Punches used by processing; MC_NO '00' = manual entry, '01'..'20' = doors.
CREATE TABLE [dbo].[MachineRawPunch] (
    [CardNo] nvarchar(20) NULL,
    [OfficePunch] datetime NULL,
    [P_Day] nvarchar(5) NULL,
    [IsManual] nvarchar(5) NULL,
    [MC_NO] nvarchar(10) NULL,
    [Paycode] nvarchar(20) NULL
)
GO

-- Device punches waiting to be copied into MachineRawPunch.
CREATE TABLE [dbo].[rawdata] (
    [CardNo] nvarchar(20) NULL,
    [OfficePunch] datetime NULL,
    [ID_No] nvarchar(50) NULL
)
GO

-- Holidays per employee.
CREATE TABLE [dbo].[tblHolidayEmp] (
    [HDate] datetime NULL,
    [Holiday] nvarchar(100) NULL,
    [Paycode] nvarchar(20) NULL
)
GO

-- Weekly roster pattern; inserted without a column list as (Paycode, day name, Shift).
CREATE TABLE [dbo].[tblShiftRoster] (
    [Paycode] nvarchar(20) NULL,
    [ShiftDay] nvarchar(20) NULL,
    [Shift] nvarchar(20) NULL
)
GO

-- Leave types; LeaveField is 'L01', 'L02', ... SMax is compared with the text "0", so the
-- day limits are float (a decimal would read back as "0.00").
CREATE TABLE [dbo].[tblLeaveMaster] (
    [LeaveField] nvarchar(10) NOT NULL,
    [LeaveCode] nvarchar(20) NULL,
    [LeaveDescription] nvarchar(100) NULL,
    [IsOffInclude] nvarchar(5) NULL,
    [IsHolidayInclude] nvarchar(5) NULL,
    [IsLeaveAccrual] nvarchar(5) NULL,
    [LeaveType] nvarchar(5) NULL,
    [SMin] float NULL,
    [SMax] float NULL,
    [Present] float NULL,
    [Leave] float NULL,
    [LeaveLimit] float NULL,
    [Fixed] nvarchar(5) NULL,
    [PastLDays] int NULL,
    [FutureLDays] int NULL,
    PRIMARY KEY ([LeaveField])
)
GO

-- Leave ledger per employee and leave year, one group per leave field L01..L20:
-- Lnn = consumed, Lnn_ADD = accrued, Lnn_CARY = carried forward, Lnn_CASH = encashed.
CREATE TABLE [dbo].[tblLeaveLedger] (
    [Paycode] nvarchar(20) NOT NULL,
    [LYear] int NOT NULL,
    [L01] decimal(10,2) NULL,
    [L01_ADD] decimal(10,2) NULL,
    [L01_CARY] decimal(10,2) NULL,
    [L01_CASH] decimal(10,2) NULL,
    [L02] decimal(10,2) NULL,
    [L02_ADD] decimal(10,2) NULL,
    [L02_CARY] decimal(10,2) NULL,
    [L02_CASH] decimal(10,2) NULL,
    [L03] decimal(10,2) NULL,
    [L03_ADD] decimal(10,2) NULL,
    [L03_CARY] decimal(10,2) NULL,
    [L03_CASH] decimal(10,2) NULL,
    [L04] decimal(10,2) NULL,
    [L04_ADD] decimal(10,2) NULL,
    [L04_CARY] decimal(10,2) NULL,
    [L04_CASH] decimal(10,2) NULL,
    [L05] decimal(10,2) NULL,
    [L05_ADD] decimal(10,2) NULL,
    [L05_CARY] decimal(10,2) NULL,
    [L05_CASH] decimal(10,2) NULL,
    [L06] decimal(10,2) NULL,
    [L06_ADD] decimal(10,2) NULL,
    [L06_CARY] decimal(10,2) NULL,
    [L06_CASH] decimal(10,2) NULL,
    [L07] decimal(10,2) NULL,
    [L07_ADD] decimal(10,2) NULL,
    [L07_CARY] decimal(10,2) NULL,
    [L07_CASH] decimal(10,2) NULL,
    [L08] decimal(10,2) NULL,
    [L08_ADD] decimal(10,2) NULL,
    [L08_CARY] decimal(10,2) NULL,
    [L08_CASH] decimal(10,2) NULL,
    [L09] decimal(10,2) NULL,
    [L09_ADD] decimal(10,2) NULL,
    [L09_CARY] decimal(10,2) NULL,
    [L09_CASH] decimal(10,2) NULL,
    [L10] decimal(10,2) NULL,
    [L10_ADD] decimal(10,2) NULL,
    [L10_CARY] decimal(10,2) NULL,
    [L10_CASH] decimal(10,2) NULL,
    [L11] decimal(10,2) NULL,
    [L11_ADD] decimal(10,2) NULL,
    [L11_CARY] decimal(10,2) NULL,
    [L11_CASH] decimal(10,2) NULL,
    [L12] decimal(10,2) NULL,
    [L12_ADD] decimal(10,2) NULL,
    [L12_CARY] decimal(10,2) NULL,
    [L12_CASH] decimal(10,2) NULL,
    [L13] decimal(10,2) NULL,
    [L13_ADD] decimal(10,2) NULL,
    [L13_CARY] decimal(10,2) NULL,
    [L13_CASH] decimal(10,2) NULL,
    [L14] decimal(10,2) NULL,
    [L14_ADD] decimal(10,2) NULL,
    [L14_CARY] decimal(10,2) NULL,
    [L14_CASH] decimal(10,2) NULL,
    [L15] decimal(10,2) NULL,
    [L15_ADD] decimal(10,2) NULL,
    [L15_CARY] decimal(10,2) NULL,
    [L15_CASH] decimal(10,2) NULL,
    [L16] decimal(10,2) NULL,
    [L16_ADD] decimal(10,2) NULL,
    [L16_CARY] decimal(10,2) NULL,
    [L16_CASH] decimal(10,2) NULL,
    [L17] decimal(10,2) NULL,
    [L17_ADD] decimal(10,2) NULL,
    [L17_CARY] decimal(10,2) NULL,
    [L17_CASH] decimal(10,2) NULL,
    [L18] decimal(10,2) NULL,
    [L18_ADD] decimal(10,2) NULL,
    [L18_CARY] decimal(10,2) NULL,
    [L18_CASH] decimal(10,2) NULL,
    [L19] decimal(10,2) NULL,
    [L19_ADD] decimal(10,2) NULL,
    [L19_CARY] decimal(10,2) NULL,
    [L19_CASH] decimal(10,2) NULL,
    [L20] decimal(10,2) NULL,
    [L20_ADD] decimal(10,2) NULL,
    [L20_CARY] decimal(10,2) NULL,
    [L20_CASH] decimal(10,2) NULL,
    PRIMARY KEY ([Paycode], [LYear])
)
GO

-- Posted leave; attendance processing applies it to the register.
CREATE TABLE [dbo].[tblLeaveUpdate] (
    [Paycode] nvarchar(20) NULL,
    [FromDate] datetime NULL,
    [ToDate] datetime NULL,
    [LeaveField] nvarchar(10) NULL,
    [LeaveCode] nvarchar(20) NULL,
    [LeaveValue] decimal(10,2) NULL,
    [VoucherNo] int NULL,
    [FSLeave] nvarchar(20) NULL,
    [IsProcess] nvarchar(5) NULL,
    [EmpRemark] nvarchar(500) NULL
)
GO

-- Leave applications (VNO numbered per paycode). LeaveValue 1 or 0.5 is compared with the
-- text "1", so it is float. VNO is also compared as a quoted number: int serves both.
CREATE TABLE [dbo].[tblLA] (
    [VNO] int NOT NULL,
    [Paycode] nvarchar(20) NOT NULL,
    [LeaveField] nvarchar(10) NULL,
    [FromDate] datetime NULL,
    [ToDate] datetime NULL,
    [ApplyDate] datetime NULL,
    [LeaveValue] float NULL,
    [FSDay] nvarchar(5) NULL,
    [IsAllowed] nvarchar(5) NULL,
    [Remark] nvarchar(500) NULL,
    [LastAPRemark] nvarchar(500) NULL,
    [Reason] nvarchar(500) NULL,
    [IsMail] nvarchar(5) NULL,
    [IsUpdate] nvarchar(5) NULL,
    PRIMARY KEY ([Paycode], [VNO])
)
GO

-- Leave approval steps, one row per level. VNo and LLevel are also compared as quoted numbers.
CREATE TABLE [dbo].[tblAA] (
    [Paycode] nvarchar(20) NULL,
    [VNo] int NULL,
    [LLevel] int NULL,
    [IsAllowed] nvarchar(5) NULL,
    [APPaycode] nvarchar(20) NULL,
    [APRemark] nvarchar(500) NULL,
    [IsAPMail] nvarchar(5) NULL,
    [EntryDate] datetime NULL
)
GO

-- Worked day a comp-off (COM) leave is taken against.
CREATE TABLE [dbo].[tblCOMDetail] (
    [Paycode] nvarchar(20) NULL,
    [Vno] int NULL,
    [ComDate] datetime NULL,
    [ApplyDate] datetime NULL
)
GO

-- Travel advance applications (VNO numbered per paycode). Journey legs 1-3: M mode, F from,
-- D date and time, T to, R flight/train no, C class. No IsAllowed column here: the travel list
-- joins tblTA with tblATA and names IsAllowed unqualified.
CREATE TABLE [dbo].[tblTA] (
    [Paycode] nvarchar(20) NOT NULL,
    [VNO] int NOT NULL,
    [ApplyDate] datetime NULL,
    [Location] nvarchar(20) NULL,
    [CostCentre] nvarchar(50) NULL,
    [DocNumber] nvarchar(50) NULL,
    [DocDate] datetime NULL,
    [TINo] nvarchar(50) NULL,
    [TIDate] datetime NULL,
    [ES1] nvarchar(5) NULL,
    [ES2] nvarchar(5) NULL,
    [ES3] nvarchar(5) NULL,
    [ES4] nvarchar(5) NULL,
    [DepDate] datetime NULL,
    [ArrDate] datetime NULL,
    [PlaceOfVisit] nvarchar(200) NULL,
    [PurposeOfVisit] nvarchar(500) NULL,
    [ReceivedCash] decimal(18,2) NULL,
    [RecivedCashCurrency] nvarchar(20) NULL,
    [CompanyCC] nvarchar(5) NULL,
    [CostOfTicket] decimal(18,2) NULL,
    [StayExp] decimal(18,2) NULL,
    [OtherExp] decimal(18,2) NULL,
    [TotalAdvRequired] decimal(18,2) NULL,
    [GLCode] nvarchar(50) NULL,
    [SLCode] nvarchar(50) NULL,
    [M1] nvarchar(50) NULL,
    [F1] nvarchar(100) NULL,
    [D1] datetime NULL,
    [T1] nvarchar(100) NULL,
    [R1] nvarchar(50) NULL,
    [C1] nvarchar(50) NULL,
    [M2] nvarchar(50) NULL,
    [F2] nvarchar(100) NULL,
    [D2] datetime NULL,
    [T2] nvarchar(100) NULL,
    [R2] nvarchar(50) NULL,
    [C2] nvarchar(50) NULL,
    [M3] nvarchar(50) NULL,
    [F3] nvarchar(100) NULL,
    [D3] datetime NULL,
    [T3] nvarchar(100) NULL,
    [R3] nvarchar(50) NULL,
    [C3] nvarchar(50) NULL,
    [IsApprove] nvarchar(5) NULL,
    PRIMARY KEY ([Paycode], [VNO])
)
GO

-- Travel approval steps, one row per level.
CREATE TABLE [dbo].[tblATA] (
    [Paycode] nvarchar(20) NULL,
    [VNO] int NULL,
    [ALevel] int NULL,
    [IsAllowed] nvarchar(5) NULL,
    [APPaycode] nvarchar(20) NULL,
    [EntryDate] datetime NULL,
    [ActionDate] datetime NULL
)
GO

-- Travel settlement sheet; inserted without a column list: Paycode, VNO, D1..D27.
CREATE TABLE [dbo].[tblTAS] (
    [Paycode] nvarchar(20) NULL,
    [VNO] int NULL,
    [D1] nvarchar(100) NULL,
    [D2] nvarchar(100) NULL,
    [D3] nvarchar(100) NULL,
    [D4] nvarchar(100) NULL,
    [D5] nvarchar(100) NULL,
    [D6] nvarchar(100) NULL,
    [D7] nvarchar(100) NULL,
    [D8] nvarchar(100) NULL,
    [D9] nvarchar(100) NULL,
    [D10] nvarchar(100) NULL,
    [D11] nvarchar(100) NULL,
    [D12] nvarchar(100) NULL,
    [D13] nvarchar(100) NULL,
    [D14] nvarchar(100) NULL,
    [D15] nvarchar(100) NULL,
    [D16] nvarchar(100) NULL,
    [D17] nvarchar(100) NULL,
    [D18] nvarchar(100) NULL,
    [D19] nvarchar(100) NULL,
    [D20] nvarchar(100) NULL,
    [D21] nvarchar(100) NULL,
    [D22] nvarchar(100) NULL,
    [D23] nvarchar(100) NULL,
    [D24] nvarchar(100) NULL,
    [D25] nvarchar(100) NULL,
    [D26] nvarchar(100) NULL,
    [D27] nvarchar(100) NULL
)
GO

-- Travel conveyance sheet; inserted without a column list: Paycode, VNO, D1..D25.
CREATE TABLE [dbo].[tblTASConv] (
    [Paycode] nvarchar(20) NULL,
    [VNO] int NULL,
    [D1] nvarchar(100) NULL,
    [D2] nvarchar(100) NULL,
    [D3] nvarchar(100) NULL,
    [D4] nvarchar(100) NULL,
    [D5] nvarchar(100) NULL,
    [D6] nvarchar(100) NULL,
    [D7] nvarchar(100) NULL,
    [D8] nvarchar(100) NULL,
    [D9] nvarchar(100) NULL,
    [D10] nvarchar(100) NULL,
    [D11] nvarchar(100) NULL,
    [D12] nvarchar(100) NULL,
    [D13] nvarchar(100) NULL,
    [D14] nvarchar(100) NULL,
    [D15] nvarchar(100) NULL,
    [D16] nvarchar(100) NULL,
    [D17] nvarchar(100) NULL,
    [D18] nvarchar(100) NULL,
    [D19] nvarchar(100) NULL,
    [D20] nvarchar(100) NULL,
    [D21] nvarchar(100) NULL,
    [D22] nvarchar(100) NULL,
    [D23] nvarchar(100) NULL,
    [D24] nvarchar(100) NULL,
    [D25] nvarchar(100) NULL
)
GO

-- Employee name for a paycode ('' when none); the level-head list shows L1 + '-' + name.
CREATE FUNCTION [dbo].[GetAIntFromStoredProc] (@Paycode nvarchar(20))
RETURNS nvarchar(100)
AS
BEGIN
    RETURN (SELECT ISNULL(MAX([EmpName]), '') FROM [dbo].[tblEmployee] WHERE [Paycode] = @Paycode)
END
GO

-- Seed rows for a new install.
-- Admin login admin / admin with every right; no departments or companies ticked ('').
INSERT INTO [dbo].[tblUser] ([User_R], [Password], [UserType], [Auth_Dept], [Auth_Comp],
    [Main], [Company], [Department], [Section], [Grade], [Category], [Shift], [Employee],
    [DataProcess], [RegisterCreation], [RegisterUpdation], [BackDateProcess], [Reports], [Admin],
    [UserPrevilege], [Verification], [V_Transaction], [Holiday], [Manual_Attendance], [Leave],
    [LeaveMaster], [LeaveAccural], [LeaveApplication], [LeaveAccuralAuto], [TimeOfficeSetup])
VALUES (N'admin', N'admin', N'A', N'', N'',
    N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y',
    N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y', N'Y');
GO

INSERT INTO [dbo].[tblSetup] ([SetupID], [IsOTOutMinusShiftEndTime], [IsOTWrkgHrsMinusShiftHrs], [PermisLateArr],
    [PermisEarlyDep], [IsOTAll], [IsHalfDay], [IsOutWork], [Half], [Time], [OTRound], [IsAWA], [IsAHA])
VALUES (1, N'N', N'N', 0, 0, N'N', N'N', N'N', 0, 0, N'N', N'N', N'N');
GO

INSERT INTO [dbo].[tblLeaveSetting] ([IsAutoApproval], [L1AA], [L2AA], [L3AA], [L4AA], [IsFMA], [IsTravel],
    [L1TRA], [L2TRA], [IsAutoReject], [AutoRejectDays], [PTPaycode1], [PTPaycode2], [PTPaycode3], [PTPaycode4],
    [IsTravelToHOD])
VALUES (N'N', 0, 0, 0, 0, N'N', N'N', 0, 0, N'N', 0, N'', N'', N'', N'', N'N');
GO

INSERT INTO [dbo].[tblSystemPolicy] ([LeaveYear]) VALUES (2026);
GO
