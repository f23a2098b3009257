using System;
using System.Collections.Generic;
using DataAccess;
using System.Data;

namespace BusinessRules
{
    /// <summary>
    /// Read-only batch and tracking-number lookups. Nothing here writes data.
    /// </summary>
    public class ItBatch
    {
        public ItBatch()
        {
           
        }

        /// <summary>
        /// the get Item Batch List
        /// </summary>
        /// <returns>returns List of Item Batch</returns>
        public DataSet getItBacthList()
        {
            ItBatchDB itBatchDB= new ItBatchDB();
            return itBatchDB.getItBacthList();
        }
        /// <summary>
        /// the get Item Batch List by passing Condition String
        /// </summary>
        /// <param name="condition">The Condition String 'Where Condition'</param>
        /// <returns>returns the list of ItBatch</returns>
        public DataSet getItBacthListByCondi(string condition)
        {
            ItBatchDB itBatchDB = new ItBatchDB();
            return itBatchDB.getItBacthListByCondi(condition);
        }
        /// <summary>
        /// the get ItBatchNo List  
        /// </summary>
        /// <returns>returns the list of ItBatchNo</returns>
        public DataSet getItBatchNoList()
        {
            ItBatchDB itBatchDB = new ItBatchDB();
            return itBatchDB.getItBatchNoList();
        }

        public string getByBatchNo(string batchno)
        {
            ItBatchDB itBatchDB = new ItBatchDB();
            // Returns a single string rather than a DataSet.
            return itBatchDB.getByBatchNo(batchno);
        }
        /// <summary>
        /// the get Batch List by itMastId
        /// </summary>
        /// <param name="itMastId">Passing Itmast ID to get List Of Batches</param>
        /// <returns>returns List Of Batches</returns>
        public DataSet getBatchListByItMastId(string itMastId)
        {
            ItBatchDB itBatchDB = new ItBatchDB();
            return itBatchDB.getBatchListByItMastId(itMastId);
        }

        public DataSet getentityproperty(string itSubID)
        {
            ItBatchDB itBatchDB = new ItBatchDB();
            return itBatchDB.getentityproperty(itSubID);
        }

        public DataSet getItTrackNoList(string itmastId, string locId, string trackNo)
        {
            ItBatchDB itBatchDb = new ItBatchDB();
            // Lookup without a secId.
            return itBatchDb.getItTrackNoList(itmastId, locId, trackNo);
        }

        /// <summary>
        /// Same as the overload above, with the result further narrowed by secId.
        /// </summary>
        public DataSet getItTrackNoList(string itmastId, string locId, string trackNo, string secId)
        {
            ItBatchDB itBatchDb = new ItBatchDB();
            return itBatchDb.getItTrackNoList(itmastId, locId, trackNo, secId);
        }

        public DataSet getItTrackNoListByTrackNo(string itmastid, string locId, string trackno)
        {
            ItBatchDB itBatchDb = new ItBatchDB();
            // Lookup keyed on the track number itself.
            return itBatchDb.getItTrackNoListByTrackNo(itmastid, locId,trackno);
        }
    }
}
