/*
 * Defines the DataSet that report pages fill. The constructor adds ten tables in a fixed order,
 * and AddTable turns each compact column list into typed DataColumns. Because table positions
 * follow the call order, reordering the AddTable calls changes which tables Tables[0] to Tables[5]
 * refer to.
 */
using System;
using System.Data;

/// <summary>
/// The tables Report_ReportViewer fills and hands to the report: Tables[0]..[5] by index, the
/// others by name. Each column has the type its query returns (SQL Server: float -> Double,
/// decimal -> Decimal, int -> Int32, datetime -> DateTime), as DataTable.Merge wants them alike.
/// </summary>
public class ReportDataSet : DataSet
{
    public ReportDataSet()
    {
        DataSetName = "ReportDataSet";

        // Added first, so this is Tables[0]; LeaveCard becomes [1], LeaveBalance [2], Employee
        // [3], rptLeaveReport [4] and SubLeaveRegister [5].
        AddTable("Perfromance", "Paycode, EmpName, ShiftAttended, ShiftStartTime:DateTime, In1:DateTime, Out2:DateTime, HoursWorked:Int32, status, EarlyArrival:Int32, LateArrival:Int32, EarlyDeparture:Int32, OtDuration:Int32, DateOffice:DateTime"
            + ", PresentValue:Double, AbsentValue:Double, Holiday_Value:Double, WO_Value:Double, LeaveValue:Double, IsManual, DepartmentCode, DepartmentName, Reason, PresentCardNo, Designation, SectionName, MasterShift");
        AddTable("LeaveCard", "Paycode, EmpName, DepartmentCode, DepartmentName, LeaveCode, LeaveDescription, Accured:Decimal, Consumed:Decimal, Encash:Decimal, Balance:Decimal, LYBalance:Decimal, LeaveYear:Int32, LeaveField, GradeName, DateOfJoin:DateTime, EncashRemark");
        // Twenty Decimal columns, L01 to L20, each written out because AddTable takes only an
        // explicit list.
        AddTable("LeaveBalance", "Paycode, EmpName, L01:Decimal, L02:Decimal, L03:Decimal, L04:Decimal, L05:Decimal, L06:Decimal, L07:Decimal, L08:Decimal, L09:Decimal, L10:Decimal"
            + ", L11:Decimal, L12:Decimal, L13:Decimal, L14:Decimal, L15:Decimal, L16:Decimal, L17:Decimal, L18:Decimal, L19:Decimal, L20:Decimal");
        AddTable("Employee", "Paycode, PresentCardNo, EmpName, Designation, DateOfJoin:DateTime, CatagoryName, DepartmentName, GradeName, Active, ResignDate:DateTime, LastWorking:DateTime, SectionName, Email, BirthDate:DateTime"
            + ", Gender, GuardianName, PermanentAddress, LocalAddress, Qualification, Experience, Shift, ShiftType, OverTime, FWO, SWO, RTC");
        AddTable("rptLeaveReport", "Paycode, EmpName, LeaveCode, Date1:DateTime, From1:DateTime, To1:DateTime, Days:Int32, IsAllowed, VNO:Int32, LeaveValue:Double, FSDay, Remark, LeaveField, LastAPRemark, LLevel:Int32");
        AddTable("SubLeaveRegister", "Paycode, FromDate:DateTime, ToDate:DateTime, LeaveField, LeaveCode, LeaveValue:Decimal, VoucherNo:Int32, FSLeave, IsProcess, EmpRemark");
        // A single text column, PHeader, because an entry without a colon defaults to string.
        AddTable("InOutHeader", "PHeader");
        AddTable("InOut", "Paycode, OfficePunch:DateTime, DateOffice:DateTime");
        AddTable("InOutSummary", "Paycode, DateOffice:DateTime, InDuration, OutDuration");
        AddTable("AccessReport", "Paycode, DateOffice:DateTime, MachineName, In, Out, MachineID");
    }

    /// <summary>Columns are "Name" (text) or "Name:Type" (a System type).</summary>
    private void AddTable(string tableName, string columns)
    {
        // Tables.Add(name) creates the table inside this DataSet, so a repeated table name here
        // throws instead of merging.
        DataTable dt = Tables.Add(tableName);
        foreach (string column in columns.Split(','))
        {
            // Trim removes the space after each comma. For "PresentValue:Double" the parts are
            // PresentValue and Double, which gives Type.GetType("System.Double"), that is double;
            // a bare "Paycode" has one part and falls back to string.
            string[] part = column.Trim().Split(':');
            dt.Columns.Add(part[0], part.Length > 1 ? Type.GetType("System." + part[1]) : typeof(string));
        }
    }
}
