/*
 * Declares an empty business class that has only a parameterless constructor and holds no state or
 * behaviour.
 */
using System.Data.SqlClient;
using System.Data.Sql;
using DataAccess;
using Common;



namespace  BusinessRules
{
    public class GoodsRefDet 
    {
        /************************** Public Methode Section *******************************/

        public GoodsRefDet()
        {
        }
    }
}
