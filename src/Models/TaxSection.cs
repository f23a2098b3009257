/*
 * Lists tax sections through TaxSectionDB. The query always keeps the fixed tax-section group
 * condition, and any non-empty caller filter is joined onto it with AND.
 */
using System;
using System.Data;
using DataAccess;
using Common;

namespace BusinessRules
{
		public class TaxSection
		{
			public DataSet getTaxSection(string filterCondiString)
			{
				string condiString = "TaxSecEntityId = '#TAXSECTIONGRP'";
				if(filterCondiString != String.Empty)
				{
					condiString = condiString + " AND " + filterCondiString;
				}
			    TaxSectionDB taxSectDB = new TaxSectionDB();
				return taxSectDB.getTaxSectionList(condiString);
			}
		}
}
