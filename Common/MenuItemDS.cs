using System.Data;

namespace Common
{
    /// <summary>
    /// A software (Software) and the items of its menu (MenuItem).
    /// </summary>
    public class MenuItemDS : TypedDataSet
    {
        /// <summary>
        /// The columns of a menu item, alike in MenuItem and MenuDesignerItem: its place in the menu
        /// (ParentId, MenuHeadId, OrdNo), the form it opens with its parameters, who may be given rights
        /// on it (RightsFor) and what it reads (SelectCondi, FromTable, GQRptMastID, CrystalFileName).
        /// </summary>
        public static readonly string[] MENUITEMCOLUMNS = { "MenuItemId", "SoftwareId", "ParentId", "MenuHeadId", "Name",
            "MenuItemType", "FormId", "FormType", "ModuleName", "Parameter", "Parameter1", "RightsFor", "AuthenModule",
            "SelectCondi", "FromTable", "GQRptMastID", "CrystalFileName", "OrdNo", "MId" };

        public MenuItemDS()
        {
            addTable("Software", "SoftwareId", "SoftwareName", "MId");
            addTable("MenuItem", MENUITEMCOLUMNS);
        }

        public DataTable Software
        {
            get { return Tables["Software"]; }
        }

        public DataTable MenuItem
        {
            get { return Tables["MenuItem"]; }
        }
    }
}
