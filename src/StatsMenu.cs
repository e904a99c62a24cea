/// <summary>
/// The field is copied in and out by DataControl.
/// </summary>
public class StatsMenu : BasicMenu
{
    public int layoutsCompleted;
}
