// Stand-in for the Crystal Reports engine: no layout file is read and nothing is rendered here.
// A report remembers the layout's name, the text objects the code sets and the data set it is
// given; CrystalDecisions.Web.CrystalReportViewer shows them as plain HTML.
using System;
using System.Collections.Generic;
using System.Data;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : IDisposable
    {
        private readonly ReportDefinition reportDefinition = new ReportDefinition();

        public string FileName { get; private set; }
        public DataSet DataSource { get; private set; }
        public ReportDefinition ReportDefinition { get { return reportDefinition; } }

        public void Load(string filename)
        {
            FileName = filename;
        }

        public void SetDataSource(DataSet dataSet)
        {
            DataSource = dataSet;
        }

        public void Close()
        {
            DataSource = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class ReportDefinition
    {
        private readonly Sections sections = new Sections();
        public Sections Sections { get { return sections; } }
    }

    // A section or object is made the first time the code asks for it by name.
    public class Sections : List<Section>
    {
        public Section this[string name]
        {
            get
            {
                Section section = Find(s => s.Name == name);
                if (section == null)
                {
                    section = new Section(name);
                    Add(section);
                }
                return section;
            }
        }
    }

    public class Section
    {
        private readonly ReportObjects reportObjects = new ReportObjects();
        public Section(string name) { Name = name; }
        public string Name { get; private set; }
        public ReportObjects ReportObjects { get { return reportObjects; } }
    }

    public class ReportObjects : List<ReportObject>
    {
        public ReportObject this[string name]
        {
            get
            {
                ReportObject reportObject = Find(o => o.Name == name);
                if (reportObject == null)
                {
                    reportObject = new TextObject(name);
                    Add(reportObject);
                }
                return reportObject;
            }
        }
    }

    public abstract class ReportObject
    {
        protected ReportObject(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class TextObject : ReportObject
    {
        public TextObject(string name) : base(name) { }
        public string Text { get; set; }
    }
}
