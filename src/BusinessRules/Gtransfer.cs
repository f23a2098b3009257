/*
 * Forwards condition-based queries to DataAccess.GtransferDB; the one-argument overload passes a
 * state of 0.
 */
using System;
using System.Data;

namespace BusinessRules
{
    public class Gtransfer
    {
        public Gtransfer()
        {
        }

        public DataSet getByCondi(string dCondi)
        {
            return getByCondi(dCondi, 0);
        }

        public DataSet getByCondi(string dCondi, Int32 tState)
        {
            DataAccess.GtransferDB db = new DataAccess.GtransferDB();
            return db.getByCondi(dCondi, tState);
        }
    }
}
