/*
 * Business rules for location kind records. insert and update call setData and validate, then post
 * through LocKindDB with NEW or EDIT. delete flags rows and posts with DELETE. The list methods
 * build a type condition string for getKindListByCondi, and each call creates a new LocKindDB.
 */
using Common;
using SmUtils;
using System.Data;
using DataAccess;


namespace BusinessRules
{
	public class LocKind
	{
        private bool isValidated;

		public LocKind()
		{
		}

        /// <summary>
        /// validate always returns true and setData does nothing, so the result here is whatever
        /// LocKindDB.post returns.
        /// </summary>
        public bool insert(KindDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);

            if (isValidated)
            {
                LocKindDB locKindDB = new LocKindDB();
                isValidated = locKindDB.post(ds, EntryEnum.NEW);
            }

            return isValidated;
        }

        public bool update(KindDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);

            if (isValidated)
            {
                LocKindDB locKindDB = new LocKindDB();                   
                isValidated = locKindDB.post(ds, EntryEnum.EDIT);
            }
            return isValidated;
        }

        public void fillByID(KindDS ds, string locKindID)
        {
            LocKindDB locKindDB = new LocKindDB();    
            locKindDB.fillByID(ds, locKindID);           
        }

        public DataSet getentityproperty(string locKindID)
        {
            LocKindDB locKindDB = new LocKindDB();
            return locKindDB.getentityproperty(locKindID);
        }
        private bool validate(KindDS ds, ErrorData errorData)
        {
            return true;
        }

        private void setData(KindDS ds)
        {
        }


        /// <summary>
        /// Builds the condition by concatenating the int, so type 3 gives "locKind.type =3". The
        /// parameterless overload fixes the type at 2.
        /// </summary>
        public DataSet getKindList(int type)
        {
            return getKindListByCondi("locKind.type =" + type);
        }
        public DataSet getKindList()
        {
            return getKindListByCondi("locKind.type = 2");
        }

        public DataSet getKindListByCondi(string condiString)
        {
            LocKindDB locKindDB = new LocKindDB();
            return locKindDB.getKindListByCondi(condiString);
        }

        /// <summary>
        /// Unlike Loc.delete, this passes back the value post returns. Any exception is caught and
        /// reported as false.
        /// </summary>
        public bool delete(KindDS ds, ErrorData errorData)
        {
            try
            {
                BusinessHelper.FillDeleteFlag(ds, "locKind", "LocKindid");
                LocKindDB locKindDB = new LocKindDB();
                return locKindDB.post(ds, EntryEnum.DELETE);
            }
            catch
            {
                return false;
            }
        }
 
	}
	
}
