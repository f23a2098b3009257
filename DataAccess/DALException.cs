using System;
using System.Data;

namespace DataAccess
{
    /// <summary>
    /// A failure to write a DataSet, with the DataSet that was being written.
    /// </summary>
    public class DALException : Exception
    {
        public DataSet dataSet;

        public DALException(string message, Exception innerException, DataSet ds) : base(message, innerException)
        {
            dataSet = ds;
        }
    }
}
