namespace DataAccess
{
    /// <summary>
    /// The SQL of the maintenance jobs. The rebuilds of the summaries kept for vouchers, stock,
    /// batches and accounts are functions of the schema, as they were procedures of the database.
    /// </summary>
    public class MaintenanceDB : DataBase
    {
        public void reorganizeandreindex()
        {
            execute("REINDEX SCHEMA public");
        }

        public void cleanBackLog(string criteria)
        {
            execute("DELETE FROM BackLog WHERE " + criteria);
        }

        public void resetCurItem()
        {
            execute("SELECT resetCurItem()");
        }

        public void rebuildVoucher()
        {
            execute("SELECT rebuildVoucher()");
        }

        public void rebuildInventory()
        {
            execute("SELECT rebuildInventory()");
        }

        public void repaireDB()
        {
            execute("VACUUM ANALYZE");
        }

        public void clearUnUsedBatch()
        {
            execute("SELECT clearUnUsedBatch()");
        }

        public void rebuildAcTree()
        {
            execute("SELECT rebuildAcTree()");
        }

        /// <summary>
        /// Gives each entry the super group and entity of its parent, from the root groups down.
        /// </summary>
        public void rebuildAllTree()
        {
            execute("WITH RECURSIVE tree AS ("
                + "SELECT AllMastId, AllSuperId, EntityId FROM Allmast WHERE isnull(AllParentId, '') = '' "
                + "UNION SELECT Allmast.AllMastId, tree.AllSuperId, tree.EntityId FROM Allmast JOIN tree ON Allmast.AllParentId = tree.AllMastId) "
                + "UPDATE Allmast SET AllSuperId = tree.AllSuperId, EntityId = tree.EntityId FROM tree "
                + "WHERE Allmast.AllMastId = tree.AllMastId AND isnull(Allmast.AllParentId, '') <> ''");
        }

        /// <summary>
        /// The names of the databases on the server, separated by commas.
        /// </summary>
        public string getDataBaseList()
        {
            return getString("SELECT string_agg(CAST(datname AS text), ',' ORDER BY datname) FROM pg_database WHERE NOT datistemplate");
        }

        public void deleteDeletedRecords()
        {
            execute("SELECT deleteDeletedRecords()");
        }
    }
}
