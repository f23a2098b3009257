/*
 * Declares an empty voucher helper with only a parameterless constructor.
 */
using Common;
using BusinessRules;

namespace BusinessRules
{
    public class VoucherBSHelper
    {
        public VoucherBSHelper()
        {
        }
    }
}
