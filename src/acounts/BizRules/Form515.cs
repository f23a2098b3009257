using System;
using System.Data;
using Common;
using DataAccess;
using System.Windows.Forms;

namespace BusinessRules
{

	#region Form 515 
	public class Form515
	{
		#region constructor - default

		/// <summary>
		/// This is Form515 constructor
		/// To define the constructors for Form515. 
		/// 
		/// <para>Class Members:</para>
		/// </summary>
		public Form515()
		{

		}
		#endregion constructor
		#region private variables
		/// <summary>
		/// true or false. 
		/// </summary>
		private bool isValidated=false;
		#endregion
		#region insert, update, delete
		/// <summary>
		/// Method for insert Form515 DataSet in Form515 datatable. 
		/// </summary>
		/// <para>Argument 1 is the Form515Ds</para>
		/// <returns>true/false</returns>
		public bool insert(Form515DS ds,Common.ErrorData errorData)
		{
			// setData runs before validate. It fills NoMastId and DcDate on the caller's dataset
			// even when validation or posting then fails.
			setData(ds);
			isValidated=validate(ds,errorData);
			if (isValidated)
			{
				Form515DB db=new Form515DB();
				// The return value is the post result, so a failed post returns false even after
				// validation passed.
				isValidated=db.post(ds,Common.EntryEnum.Entry);
			}
			return isValidated;
		}
        
        /// <summary>
		/// Method for update Form515Dataset in Form515 datatable. 
		/// </summary>
		/// <param name="ds"></param>
		/// <returns>true/false</returns>
		public bool update(Form515DS ds,Common.ErrorData errorData)
		{
			setData(ds);
			isValidated=validate(ds,errorData);
			if(isValidated)
			{
				Form515DB db=new Form515DB();
				isValidated=db.post(ds,Common.EntryEnum.Modify);
			}
			return isValidated;
		}

		/// <summary>
		/// Validate the Form Data
		/// </summary>
		/// <param name="ds">Form515 table Dataset</param>
		/// <param name="errorData">Error Data Object</param>
		/// <returns>true/false</returns>
		private bool validate(Form515DS ds,Common.ErrorData errorData)
		{
			return true;
		}

		
		/// <summary>
		/// Method to fill NO id
		/// </summary>
		/// <param name="ds"></param>
		private void setData(Form515DS ds)
		{
			Allmast none=new Allmast();
			// Only the first Form515 row gets NoMastId, so any further rows keep whatever they
			// held.
			DataRow dr=ds.Tables["Form515"].Rows[0];
			// NoMastId is derived from the row's VcTypeSubId on every insert and update, so
			// changing the voucher type changes it.
			dr["NoMastId"]=none.getNOID(dr["VcTypeSubId"].ToString());
			if(dr["DcDate"] == null)
            {
                dr["DcDate"] = DBNull.Value;
            }
		}
		/// <summary>
		/// Method for Delete the Form515.
		/// </summary>
		/// <para>Argument 1 is the Form515DS</para>
		/// <returns>true/false</returns>
		public bool delete(Form515DS ds,Common.ErrorData errorData)
		{
			
			// Delete skips setData and validate. It only marks rows via the Form515ID key before
			// posting with EntryEnum.Delete.
			BusinessHelper.FillDeleteFlag(ds,"Form515","Form515ID");
		    Form515DB db=new Form515DB();
			return db.post(ds,Common.EntryEnum.Delete);
        }
		#endregion

		#region fillByID

		/// <summary>
		/// Fill the Tables with Form 515 data based on form515Id
		/// </summary>
		public void fillByID(Form515DS ds, string form515Id)
		{
			Form515DB db = new Form515DB();
            db.fillByID(ds, form515Id);
		}

		#endregion fillByID
		#region Task specific methods


		#region getentityproperty
		/// <summary>
		/// Returns the entity properties of Form 515 based on form515Id
		/// </summary>
		public DataSet getentityproperty(string form515Id)
		{
			Form515DB db =new Form515DB();
			return db.getentityproperty(form515Id);
		}
		#endregion getentityproperty

		#region getForm515List()
		/// <summary>
		/// Returns Form 515 List
		/// </summary>
		/// <returns></returns>
		public DataSet getForm515List()
		{
			// The condition "1=1" matches every row, so the list is unfiltered.
			return getForm515ListByCondi("1=1");	
		}
		#endregion getForm515List
		
		#region getForm515ListByCondi
		/// <summary>
		/// Returns Form 515 List
		/// </summary>
		/// <returns>DataSet</returns>
		public DataSet getForm515ListByCondi(string condiString)
		{
			Form515DB db =new Form515DB();
			// condiString reaches Form515DB unchanged, so the caller composes the whole condition.
			return db.getForm515ListByCondi(condiString);	
		}
		#endregion getForm515ListByCondi

		#region getF515Vctype()
		/// <summary>
		/// method return the Vouchere Type Table...
		/// </summary>
		/// <returns></returns>
		public DataSet getF515Vctype()
		{
			Form515DB db=new Form515DB();
			return db.getF515Vctype();
		}
		#endregion getF515Vctype

		#region getPendingList

		/// <summary>
		/// Method to return Excice Pending list
		/// </summary>
		/// <param name="strCondi">Dynamic Condition</param>
		/// <returns>Dataset</returns>
		public DataSet getPendingList(string strCondi)
		{
		    Form515DB db=new Form515DB();
			// strCondi is passed through unchanged, and the caller builds the condition text.
			return db.getPendingList(strCondi);	
		}
		#endregion getPendingList
		

		#region getByGoodsMastId()
		/// <summary>
		/// Method to Return Form515 Ds Depends on Id
		/// </summary>
		/// <param name="strGoodsMastId">string</param>
		/// <returns>DataSet</returns>
		public DataSet getByGoodsMastId(string strGoodsMastId)
		{
			Form515DB db=new Form515DB();
			return db.getByGoodsMastId(strGoodsMastId);
		}
		#endregion getByGoodsMastId
		
		#region getByForm515Id()
		/// <summary>
		/// Method to return Form 515 Ds Depends on its Id
		/// </summary>
		/// <param name="strForm515Id">Form 515 string</param>
		/// <returns>DataSet</returns>
		public DataSet getByForm515Id(string strForm515Id)
		{
			Form515DB db=new Form515DB();
			return db.getByForm515Id(strForm515Id);
		}
		#endregion getByForm515Id
		

		#region getForm515Reg()
		/// <summary>
		/// Method to return Form 515 register as per condition
		/// </summary>
		/// <param name="strCondi">Dynamic Condition</param>
		/// <returns>DataSet</returns>
		public DataSet getForm515Reg(string strCondi)
		{
			Form515DB db=new Form515DB();
			return db.getForm515Reg(strCondi);
		}
		#endregion getByForm515Id
		
		#endregion Task specific methods
	}
	#endregion Form 515
}
