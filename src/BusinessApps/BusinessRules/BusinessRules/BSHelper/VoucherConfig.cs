/*
 * Declares an empty voucher configuration class with only a constructor.
 */
using Common;

namespace BusinessRules
{
    public class VoucherConfig
    {
        public VoucherConfig()
        {
        }
    }
}
