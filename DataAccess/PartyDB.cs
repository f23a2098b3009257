/*
 * Builds SQL for parties, their addresses and the accounts that point at them, and runs it through
 * the inherited DataBase helpers. Three of the four list queries built on LIST keep to
 * PartyMast.Type = 2. Single fields are read through getField, and numeric flags through getInt,
 * which reads a NULL column or an empty result as 0. Where both a connection and a transaction are
 * offered, on() picks the one to run on, so the read can join the caller's work.
 * updatePartyMemberNo is the only write and takes its own connection from GetConnection.
 */
using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the parties (PartyMast: heads, the groups, and the parties under them by ParentId),
    /// their addresses (AddressAll, by category: #PA permanent, #CA communication) and the accounts
    /// that name them (Acmast.PartyMastId).
    /// </summary>
    public class PartyDB : DataBase
    {
        /// <summary>
        /// Ends with WHERE so each caller appends its own condition; the five columns are the id,
        /// number, names and ParentId.
        /// </summary>
        private const string LIST = "SELECT PartyMast.PartyMastId, PartyMast.PartyNo, PartyMast.Name, PartyMast.PName, PartyMast.ParentId FROM PartyMast WHERE ";

        private static IDbConnection on(IDbConnection connection, IDbTransaction tran)
        {
            // The explicit connection wins; otherwise the transaction's connection is used, and
            // with neither the result is null. Example: on(null, tran) gives tran.Connection.
            return connection ?? (tran == null ? null : tran.Connection);
        }

        private string getField(string column, string partyMastID)
        {
            // column is inserted as raw SQL, which lets getInt pass an isnull(...) expression
            // rather than a plain name.
            return getString("SELECT " + column + " FROM PartyMast WHERE PartyMastId = " + quote(partyMastID));
        }

        private int getInt(string column, string partyMastID)
        {
            // isnull turns a NULL column into 0, and the empty-string check covers a party with no
            // row, so both read as 0; any other text goes to int.Parse, which throws if it is not
            // an integer.
            string value = getField("isnull(" + column + ", 0)", partyMastID);
            return value == string.Empty ? 0 : int.Parse(value);
        }

        public DataSet getPartyHeadFeatureByID(string partyMastID)
        {
            return getDataSet("SELECT PartyMastId, Name, ParentId, NomastId, NoGenCode, OrgTypeId, isnull(AskMem, 0) AS AskMem, ShgPromoterId"
                + " FROM PartyMast WHERE PartyMastId = " + quote(partyMastID));
        }

        /// <summary>
        /// The parties of the filter whose number (typed first with a digit) or name starts with the
        /// typed text; partyOrName is the field searched.
        /// </summary>
        public DataSet getListByPartyNoOrName(string typedString, string filterString, out string partyOrName)
        {
            typedString = typedString ?? string.Empty;
            // A leading digit searches PartyNo; anything else, including empty text, searches
            // Name. Example: "12" gives PartyNo ILIKE '12%', "Ra" gives Name ILIKE 'Ra%'.
            partyOrName = typedString.Length > 0 && char.IsDigit(typedString[0]) ? "PartyNo" : "Name";
            // ILIKE matches without regard to case; the filter is wrapped in parentheses so an OR
            // inside it cannot escape the Type and prefix tests, and rows are sorted by the field
            // searched.
            return getDataSet(LIST + "PartyMast.Type = 2 AND PartyMast." + partyOrName + " ILIKE " + quote(typedString + "%")
                + (string.IsNullOrEmpty(filterString) ? string.Empty : " AND (" + filterString + ")") + " ORDER BY PartyMast." + partyOrName);
        }

        public DataSet getCustomerListByCondi(string condition)
        {
            return getDataSet(LIST + "PartyMast.Type = 2" + (string.IsNullOrEmpty(condition) ? string.Empty : " AND (" + condition + ")") + " ORDER BY PartyMast.Name");
        }

        public DataSet getCustomerListByParentID(string parentID)
        {
            return getCustomerListByCondi("PartyMast.ParentId = " + quote(parentID));
        }

        /// <summary>
        /// The promoters of self-help groups: the parties under the head #SHGPROMOTER.
        /// </summary>
        public DataSet getSHGPromoters()
        {
            // Returns the parties whose ParentId is the literal '#SHGPROMOTER'.
            return getCustomerListByParentID("#SHGPROMOTER");
        }

        public DataSet getIdAndNameByPartyNoOrName(string typedText)
        {
            // An exact match on either field, so one text can return several rows when it is one
            // party's number and another's name.
            return getDataSet(LIST + "PartyMast.Type = 2 AND (PartyMast.PartyNo = " + quote(typedText) + " OR PartyMast.Name = " + quote(typedText) + ") ORDER BY PartyMast.PartyNo");
        }

        public DataSet getPartyNoByID(string partyMastID)
        {
            return getDataSet(LIST + "PartyMast.PartyMastId = " + quote(partyMastID));
        }

        public string getPartyMastIDByPartyNo(string partyNo)
        {
            return getString("SELECT PartyMastId FROM PartyMast WHERE PartyNo = " + quote(partyNo));
        }

        /// <summary>
        /// The party number of the party whose member account (a sub account of acParentID) has the number memberNo.
        /// </summary>
        public string getPartyNoByMemberNo(string acParentID, string memberNo)
        {
            // The member number is found as an AcSub.Account under the given parent account, then
            // mapped to that sub account's party.
            return getString("SELECT PartyMast.PartyNo FROM AcSub JOIN PartyMast ON PartyMast.PartyMastId = AcSub.PartyMastId"
                + " WHERE AcSub.AcParentId = " + quote(acParentID) + " AND AcSub.Account = " + quote(memberNo));
        }

        public string getPartyMastIDbyAcmastID(string acmastID)
        {
            return getPartyMastIDbyAcmastID(acmastID, null);
        }

        public string getPartyMastIDbyAcmastID(string acmastID, IDbConnection connection)
        {
            return getString("SELECT PartyMastId FROM Acmast WHERE AcMastId = " + quote(acmastID), connection);
        }

        public DataSet getPartyAndPriPartyMastIDByAcmastID(string acmastID)
        {
            return getDataSet("SELECT AcMastId, PartyMastId, PriPartyMastId FROM Acmast WHERE AcMastId = " + quote(acmastID));
        }

        public string getPriPartyMastID(string acmastID, IDbConnection connection, IDbTransaction tran)
        {
            // Runs on the connection that on() picks, so a caller inside a transaction can pass
            // only the transaction.
            return getString("SELECT PriPartyMastId FROM Acmast WHERE AcMastId = " + quote(acmastID), on(connection, tran));
        }

        public DataSet getPermanentAddress(string condition)
        {
            // Only the caller's condition selects rows; no address category is added, unlike
            // getCommunicationAddress.
            return getDataSet("SELECT AddressAll.* FROM AddressAll WHERE " + condition);
        }

        public DataSet getCommunicationAddress(string condition)
        {
            return getDataSet("SELECT AddressAll.* FROM AddressAll WHERE (" + condition + ") AND AddressAll.AddcategoryId = '#CA'");
        }

        /// <summary>
        /// The first address of a party.
        /// </summary>
        public DataSet getTopRecByPartyMastID(string partyMastID)
        {
            // The lowest AddressAllId of any category; a party with no address gives an empty
            // result.
            return getDataSet("SELECT AddressAll.* FROM AddressAll WHERE PartyMastId = " + quote(partyMastID) + " ORDER BY AddressAllId LIMIT 1");
        }

        /// <summary>
        /// The fields a party shares with its accounts, with AskMem of its head.
        /// </summary>
        public DataSet getPartySharedFieldList(string partyMastID)
        {
            // The LEFT self-join reads AskMem from the party's parent row, so a party without a
            // parent, or a parent whose AskMem is NULL, gets 0.
            return getDataSet("SELECT PartyMast.PartyMastId, PartyMast.Salute, PartyMast.Name, PartyMast.PRelation, PartyMast.PName, PartyMast.SaluteK,"
                + " PartyMast.NameK, PartyMast.PNameK, isnull(Head.AskMem, 0) AS AskMem FROM PartyMast"
                + " LEFT JOIN PartyMast AS Head ON Head.PartyMastId = PartyMast.ParentId WHERE PartyMast.PartyMastId = " + quote(partyMastID));
        }

        public int getIsExpired(string partyMastID)
        {
            return getInt("IsExpired", partyMastID);
        }

        public int getIsDisabled(string partyMastID)
        {
            // The T column is read as the disabled flag; NULL or a missing party gives 0.
            return getInt("T", partyMastID);
        }

        public DataSet getPartyEligibleStatus(string partyMastID)
        {
            return getDataSet("SELECT PartyMastId, isnull(IsExpired, 0) AS IsExpired, isnull(T, 0) AS T, UcId, Dt FROM PartyMast WHERE PartyMastId = " + quote(partyMastID));
        }

        public DataSet getPartyActiveStatus(string partyMastID)
        {
            return getDataSet("SELECT PartyMastId, isnull(ActiveType, 0) AS ActiveType, isnull(IsExpired, 0) AS IsExpired, isnull(T, 0) AS T"
                + " FROM PartyMast WHERE PartyMastId = " + quote(partyMastID));
        }

        public DataSet getPartyAddressByPartymastID(string partyMastID)
        {
            return getPartyAddressByPartymastID(partyMastID, null);
        }

        /// <summary>
        /// The names of a party and its permanent address.
        /// </summary>
        public DataSet getPartyAddressByPartymastID(string partyMastID, IDbConnection connection)
        {
            // The #PA test sits in the join condition, so a party with no permanent address still
            // returns one row with NULL address columns, and several #PA rows give several rows.
            return getDataSet("SELECT PartyMast.PartyMastId, PartyMast.PartyNo, PartyMast.Salute, PartyMast.Name, PartyMast.PName, PartyMast.SaluteK,"
                + " PartyMast.NameK, PartyMast.PNameK, AddressAll.DoorNo, AddressAll.Add1, AddressAll.Add2, AddressAll.Add3, AddressAll.Post,"
                + " AddressAll.PinCode, AddressAll.DoorNoK, AddressAll.Add1K, AddressAll.Add2K, AddressAll.Add3K, AddressAll.PostK FROM PartyMast"
                + " LEFT JOIN AddressAll ON AddressAll.PartyMastId = PartyMast.PartyMastId AND AddressAll.AddcategoryId = '#PA'"
                + " WHERE PartyMast.PartyMastId = " + quote(partyMastID), connection);
        }

        public string getPartyIntroducerID(string partyMastID)
        {
            return getField("IntroducerId", partyMastID);
        }

        public string getPartyNote(string partyMastID)
        {
            return getField("Note", partyMastID);
        }

        public string getPartySex(string partyMastID)
        {
            return getField("Sex", partyMastID);
        }

        public string getNameK(string partyMastID)
        {
            return getField("NameK", partyMastID);
        }

        public string getGSTNoByPasrtyMastID(string partyMastID)
        {
            return getField("GstNo", partyMastID);
        }

        public string getPanNO(string partyMastID, IDbConnection connection, IDbTransaction tran)
        {
            return getString("SELECT PanNo FROM PartyMast WHERE PartyMastId = " + quote(partyMastID), on(connection, tran));
        }

        public bool isTDSDeductedParty(string partyMastID)
        {
            // Only a stored 1 counts; NULL, 0, any other number or a missing party give false.
            return getInt("IsTDS", partyMastID) == 1;
        }

        /// <summary>
        /// Gives the party of a member account that account's number as its member number,
        /// with the prefix of the membership account.
        /// </summary>
        public bool updatePartyMemberNo(string memAcmastID)
        {
            using (IDbConnection connection = GetConnection())
            using (IDbCommand command = connection.CreateCommand())
            {
                // UPDATE ... FROM joins the member sub account to its parent account
                // (AcSub.AcParentId), copying the account number to MemberNo and the parent's Pfix
                // to MemHdPfix on the party the sub account names.
                command.CommandText = "UPDATE PartyMast SET MemberNo = AcSub.Account, MemHdPfix = Parent.Pfix FROM AcSub"
                    + " JOIN Acmast AS Parent ON Parent.AcMastId = AcSub.AcParentId"
                    + " WHERE AcSub.AcmastId = " + quote(memAcmastID) + " AND PartyMast.PartyMastId = AcSub.PartyMastId";
                // True when at least one party row changed; an unknown account or one without a
                // party gives false.
                return command.ExecuteNonQuery() > 0;
            }
        }
    }
}
