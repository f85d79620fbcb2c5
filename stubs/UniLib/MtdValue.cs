// Stand-in for UniLib.DataDef, which the package registry here does not serve:
// the module value that ModuleDataPoint takes, with only the members it uses.
namespace UniLib.DataDef;

public class MtdValue
{
    public string Name { get; set; }

    public long Time { get; set; }

    public List<MtdParam> Params { get; set; } = new();
}

public class MtdParam
{
    public string Name { get; set; }

    public object Value { get; set; }
}
