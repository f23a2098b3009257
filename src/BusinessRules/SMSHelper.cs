/*
 * Creates an SMSHelperDB on each call and returns its getSMSEventList DataSet unchanged.
 */
using DataAccess;
using System.Data;
using Common;

namespace BusinessRules
{
    public class SMSHelper
    {
        public DataSet getSMSEventList()
        {
            SMSHelperDB smshelper = new SMSHelperDB();
            return smshelper.getSMSEventList();
        }
        
    }
}
