using System.Data;

namespace Common
{
    /// <summary>
    /// A software (Software) with the items of its menu as designed (MenuDesignerItem) and as in use (MenuItem).
    /// </summary>
    public class MenuDesignerItemDS : TypedDataSet
    {
        public MenuDesignerItemDS()
        {
            addTable("Software", "SoftwareId", "SoftwareName", "MId");
            addTable("MenuDesignerItem", MenuItemDS.MENUITEMCOLUMNS);
            addTable("MenuItem", MenuItemDS.MENUITEMCOLUMNS);
        }

        public DataTable Software
        {
            get { return Tables["Software"]; }
        }

        public DataTable MenuDesignerItem
        {
            get { return Tables["MenuDesignerItem"]; }
        }

        public DataTable MenuItem
        {
            get { return Tables["MenuItem"]; }
        }
    }
}
