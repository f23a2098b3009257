namespace Common
{
    /// <summary>
    /// A menu package and the menu items it holds.
    /// </summary>
    public class MenuPakageDS : TypedDataSet
    {
        public MenuPakageDS()
        {
            addTable("PakageMast", "PakageMastId", "Name", "SoftwareId", "MId");
            addTable("PakageDet", "PakageDetId", "PakageMastId", "MenuItemId");
        }
    }
}
