/*
 * Plain data holder with seven settable string properties and no validation, so any of them may be
 * null.
 */
namespace BusinessRules
{
    public class APITokenModel
    {
        public string PridalinCustID { get; set; }
        public string SoftwareId { get; set; }
        public string MACID { get; set; }
        public string SysName { get; set; }
        public string UserId { get; set; }
        public string Pwd { get; set; }
        public string LoginLocId { get; set; }
    }
}
