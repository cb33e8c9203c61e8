// Stand-in for CrystalDecisions.Shared: only the kind of report object the stand-in engine makes.
namespace CrystalDecisions.Shared
{
    public enum ReportObjectKind
    {
        TextObject
    }
}
