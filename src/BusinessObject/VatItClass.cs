/*
 * Gives read-only access to VAT class data. Each method creates a VatItClassDB, passes its
 * arguments on and returns the result, so no state is kept between calls. Results are DataSets
 * except for two scalar lookups: an id by rate and a rate by id.
 */
using System.Data;
using DataAccess;

namespace BusinessRules
{
    public class VatItClass
    {
        public VatItClass()
        {
        }

        public VatItClass(string vatItClassId)
        {            
        }           


        public DataSet getVatItClassList()
        {
            VatItClassDB cl = new VatItClassDB();
            return cl.getVatItClassList();
        }

        /// <summary>
        /// Maps taxRate and vcType to a single id string, the reverse direction of getTaxRateByID.
        /// </summary>
        public string getVatItClassId(double taxRate, string vcType)
        {
            VatItClassDB cl = new VatItClassDB();
            return cl.getVatItClassId(taxRate, vcType);
        }

        public DataSet getVatClassList()
        {
            VatItClassDB cl = new VatItClassDB();
            return cl.getVatClassList();
        }

        public DataSet getVatClassListByVatType(string vatType)
        {
            VatItClassDB cl = new VatItClassDB();
            return cl.getVatClassListByVatType(vatType);
        }

        public double getTaxRateByID(string vatItClassId)
        {
            VatItClassDB cl = new VatItClassDB();
            return cl.getTaxRateByID(vatItClassId);
        }

        public DataSet getVatClassHeads()
        {
            VatItClassDB cl = new VatItClassDB();
            return cl.getVatClassHeads();
        }

        public DataSet getVatClassByParentID(string vatParentID)
        {
            VatItClassDB cl = new VatItClassDB();
            return cl.getVatClassByParentID(vatParentID);
        }
     
    }

}
