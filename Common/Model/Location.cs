namespace Common.Model
{
    /// <summary>
    /// The properties of a location or section (LocSec).
    /// </summary>
    public class Location
    {
        public string locSecID = string.Empty;
        public string extUnderLocID = string.Empty;
        public int isExtention;
    }
}
