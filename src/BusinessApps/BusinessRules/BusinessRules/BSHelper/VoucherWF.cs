using Common;

namespace BusinessRules
{
    public class VoucherWF
    {
        public VoucherWF()
        {
        }

        /// <summary>
        /// The workflow function to save a Voucher bill.
        /// It calls the Voucher business rule validation
        /// and if validation passes then calls the COM for database ops.
        /// </summary>
        public bool insert(VoucherDS ds, ErrorData errorData)
        {
            Voucher v = new Voucher();

            v.setData(ds, EntryEnum.Insert);

            if (v.validate(ds,errorData,EntryEnum.Insert))
            {
                VoucherCOM com = new VoucherCOM();

                return com.post(ds, errorData, EntryEnum.Insert);
            }

            return false;
        }
        /// <summary>
        /// After validation it writes through VoucherDB.postEntryMode directly, without
        /// VoucherCOM's transaction; entrySecurity is passed on unchanged.
        /// </summary>
        public bool insertupdateEntryMode
( VoucherDS ds, ErrorData errorData, 
            EntryEnum entry,int entrySecurity)
        {
            Voucher v = new Voucher();

            v.setData(ds,entry);

            if (v.validate(ds, errorData, entry))
            {
                DataAccess.VoucherDB voucherDB=new DataAccess.VoucherDB();
                return voucherDB.postEntryMode(ds,entry,entrySecurity);
            }

            return false;
        }

         public bool insertupdateEntryMode
         ( VoucherDS ds, ErrorData errorData, EntryEnum entry)
         {
             // Uses an entrySecurity of 1 when none is given.
             return insertupdateEntryMode(ds,errorData,entry, 1);
         }

        /// <summary>
        /// The workflow function to modify a Voucher bill.
        /// </summary>
        public bool update(VoucherDS ds, ErrorData errorData)
        {
            Voucher v = new Voucher();

            v.setData(ds,EntryEnum.Modify);

            if (v.validate(ds, errorData,EntryEnum.Modify))
            {
                VoucherCOM compile = new VoucherCOM();

                return compile.post(ds, errorData, EntryEnum.Modify);
            }

            return false;
        }

        /// <summary>
        /// The workflow function to delete a Voucher bill.
        /// </summary>
        public bool delete(VoucherDS ds, ErrorData errorData)
        {
            // Unlike insert and update, delete calls neither setData nor validate before posting.
            VoucherCOM compile = new VoucherCOM();

            return  compile.post(ds, errorData, EntryEnum.Delete);
            
        }
    }
}
