// Stand-in for the AjaxControlToolkit extenders (NuGet does not serve that library here).
// Only the members the pages and their views use; no client scripts: dates and times are typed into the text boxes.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; }
        public string Format { get; set; }
    }

    public class MaskedEditExtender : Control
    {
        public string TargetControlID { get; set; }
        public string Mask { get; set; }
        public string MaskType { get; set; }
    }

    // Asks the browser to confirm before the target button posts back.
    public class ConfirmButtonExtender : Control
    {
        private bool enabled = true;
        public string TargetControlID { get; set; }
        public string ConfirmText { get; set; }
        public bool Enabled { get { return enabled; } set { enabled = value; } }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            System.Web.UI.WebControls.WebControl target = NamingContainer.FindControl(TargetControlID) as System.Web.UI.WebControls.WebControl;
            if (enabled && target != null)
            {
                target.Attributes["onclick"] = "if (!confirm('" + (ConfirmText ?? "").Replace("'", "\\'") + "')) return false;";
            }
        }
    }
}
