using System.Collections.Generic;

/// <summary>
/// The tables. The fields under Saving are copied in and out by DataControl.
/// </summary>
public class TablesMenu : BasicMenu
{
    public List<Table> allTables = new List<Table>();

    //Saving
    public List<Table> tablesUnlocked = new List<Table>();
    public Table currentTable;
}
