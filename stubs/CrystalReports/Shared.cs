// Stand-in for CrystalDecisions.Shared: the report viewer imports this namespace but names none of its types; this enum keeps it present.
namespace CrystalDecisions.Shared
{
    public enum ReportObjectKind
    {
        TextObject
    }
}
