// Stand-in for the Crystal Reports web viewer: no layout is rendered. It shows the report's
// layout name, its text objects and every filled table of its data set as plain HTML tables.
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Web
{
    public class CrystalReportViewer : Control
    {
        /// <summary>
        /// HasCrystalLogo is stored but never read in this stub, while the Crystal Reports viewer
        /// uses it to show or hide its logo.
        /// </summary>
        public bool HasCrystalLogo { get; set; }
        public object ReportSource { get; set; }

        // The stand-in reads ReportSource when it renders, so there is nothing to refresh.
        public void RefreshReport()
        {
        }

        protected override void Render(HtmlTextWriter writer)
        {
            ReportDocument report = ReportSource as ReportDocument;
            writer.Write("<div id=\"" + ClientID + "\">");
            if (report != null)
            {
                writer.Write("<p>" + Encode(System.IO.Path.GetFileName(report.FileName)) + "</p>");
                writer.Write("<table>");
                foreach (Section section in report.ReportDefinition.Sections)
                    foreach (ReportObject reportObject in section.ReportObjects)
                        writer.Write("<tr><td>" + Encode(reportObject.Name) + "</td><td>" + Encode(((TextObject)reportObject).Text) + "</td></tr>");
                writer.Write("</table>");
                if (report.DataSource != null)
                    foreach (DataTable table in report.DataSource.Tables)
                        if (table.Rows.Count > 0)
                            RenderTable(writer, table);
            }
            writer.Write("</div>");
        }

        private static void RenderTable(HtmlTextWriter writer, DataTable table)
        {
            writer.Write("<h4>" + Encode(table.TableName) + "</h4><table border=\"1\" id=\"" + Encode(table.TableName) + "\"><tr>");
            foreach (DataColumn column in table.Columns)
                writer.Write("<th>" + Encode(column.ColumnName) + "</th>");
            writer.Write("</tr>");
            foreach (DataRow row in table.Rows)
            {
                writer.Write("<tr>");
                foreach (object value in row.ItemArray)
                    writer.Write("<td>" + Encode(Format(value)) + "</td>");
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }

        private static string Format(object value)
        {
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "dd/MM/yyyy" : "dd/MM/yyyy HH:mm");
            }
            return Convert.ToString(value);
        }

        private static string Encode(string text)
        {
            return HttpUtility.HtmlEncode(text ?? "");
        }
    }
}
