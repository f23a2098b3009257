/*
 * Lists TDS party classes through TDSPartyClassDB. The query always keeps the fixed party-class
 * group condition, and a non-empty caller filter is joined onto it with AND.
 */
using System;
using System.Data;
using DataAccess;
using Common;

namespace BusinessRules
{
	public class TDSPartyClass
	{
		public DataSet getTDSPartyClass(string filterCondiString)
		{
			string condiString = "TDSPCEntityId = '#TDSPARTYCLASSGRP'";
			if(filterCondiString != String.Empty)
			{
				condiString = condiString + " AND " + filterCondiString;
			}
		    TDSPartyClassDB tdsPartyClassDB = new TDSPartyClassDB();
			return tdsPartyClassDB.getTDSPartyClassList(condiString);
		}
	}
}
