using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the standard comments.
    /// </summary>
    public class CommentMastDB : DataBase
    {
        public void fillByID(CommentMastDS ds, string commentMastId)
        {
            fill(ds, "CommentMast", "SELECT * FROM CommentMast WHERE CommentMastId = '" + (commentMastId ?? string.Empty).Replace("'", "''") + "'", string.Empty);
        }

        /// <summary>
        /// The properties of the entity of the comments, when the comment exists.
        /// </summary>
        public DataSet getentityproperty(string commentMastId)
        {
            return getDataSet("SELECT Entity.* FROM Entity WHERE Entity.EntityId = '#COMMENTMAST' AND EXISTS (SELECT 1 FROM CommentMast WHERE CommentMastId = '" + (commentMastId ?? string.Empty).Replace("'", "''") + "')");
        }

        public DataSet getCommentList(string factTableId)
        {
            return getDataSet("SELECT * FROM CommentMast WHERE FactTableId = '" + (factTableId ?? string.Empty).Replace("'", "''") + "' ORDER BY Name");
        }
    }
}
