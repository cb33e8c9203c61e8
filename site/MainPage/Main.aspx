<%@ Page Language="C#" AutoEventWireup="true" Inherits="MainPage_Main" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Main</title></head>
<body>
<form id="form1" runat="server">
<h3>Main</h3>
<ul>
<li>Main Page: <a href="ChangePassword.aspx">Change Password</a> | <a href="UserGuide.aspx">User Guide</a> | <a href="../Default.aspx">Log Out</a></li>
<li>Administration: <a href="../Administration/GeneralMessage.aspx">General Message</a> | <a href="../Administration/UserPrivilege.aspx">User Privilege</a> | <a href="../Administration/Setup.aspx">Setup</a> | <a href="../Administration/LeaveSetting.aspx">Leave Setting</a> | <a href="../Administration/ChangePaycode.aspx">Change Paycode</a> | <a href="../Administration/EmployeeLevelHead.aspx">Employee Level Head</a></li>
<li>Master: <a href="../MasterForm/Company.aspx">Company</a> | <a href="../MasterForm/Department.aspx">Department</a> | <a href="../MasterForm/Division.aspx">Section</a> | <a href="../MasterForm/Grade.aspx">Grade</a> | <a href="../MasterForm/Category.aspx">Category</a> | <a href="../MasterForm/Shift.aspx">Shift</a> | <a href="../MasterForm/Reason.aspx">Reason</a> | <a href="../MasterForm/Holiday.aspx">Holiday</a> | <a href="../MasterForm/Employee.aspx">Employee</a></li>
<li>Leave: <a href="../Leave/LeaveMaster.aspx">Leave Master</a> | <a href="../Leave/LeaveApplication.aspx">Leave Application</a> | <a href="../Leave/LeaveDelete.aspx">Leave Delete</a></li>
<li>Leave Management: <a href="../LeaveManagement/LeaveRequest.aspx">Leave Request</a> | <a href="../LeaveManagement/ApproveLeave.aspx">Approve Leave</a> | <a href="../LeaveManagement/LeaveStatus.aspx">Leave Status</a></li>
<li>Processing: <a href="../Processing/RosterCreation.aspx">Roster Creation</a> | <a href="../Processing/RosterUpdation.aspx">Roster Updation</a> | <a href="../Processing/BackDateProcess.aspx">Back Date Process</a> | <a href="../Roster/EmployeeRoster.aspx">Employee Roster</a></li>
<li>Transaction: <a href="../Transaction/Manual Entry.aspx">Manual Entry</a> | <a href="../Transaction/MachineRawData.aspx">Machine Raw Data</a> | <a href="../ExtraForm/SearchEmployee.aspx">Search Employee</a></li>
<li>Travel: <a href="../Travel/TravelAdvanceReset.aspx">Travel Advance</a> | <a href="../Travel/TravelAdvanceList.aspx">Travel Advance List</a> | <a href="../Travel/TravelAdvanceStatus.aspx">Travel Advance Status</a> | <a href="../Travel/TravelAdvanceSettlement.aspx">Travel Advance Settlement</a></li>
<li>Reports: <a href="../Report/AccessReport.aspx">Access Report</a> | <a href="../Report/MasterReport.aspx">Master Report</a> | <a href="../Report/LeaveReport.aspx">Leave Report</a></li>
</ul>
</form>
</body>
</html>
