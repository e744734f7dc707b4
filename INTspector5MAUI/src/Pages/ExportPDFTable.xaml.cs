/*
 * Plain data holder grouping rule IDs, a description and two integer identifiers.
 */
namespace INTspector5MAUI.Pages;

public class InvalidPara
{
    public int[] RegelIDs { get; set; }
    public string Desc { get; set; }
    public int Pid { get; set; }
    public int Gid { get; set; }
}
