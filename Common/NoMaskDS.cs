using System.Data;

namespace Common
{
    /// <summary>
    /// A number mask (NoMask) and its parts (NoMaskDet): each part an element
    /// (location, section, prefix, number, suffix, date ...) with its order, width,
    /// fill character and separator.
    /// </summary>
    public class NoMaskDS : TypedDataSet
    {
        public NoMaskDS()
        {
            addTable("NoMask", "NoMaskId", "Name", "NoMaskType", "NoGenCode");
            addTable("NoMaskDet", "NoMaskDetId", "NoMaskId", "NoElementType", "NoElementOrd", "ElementWidth",
                "PrefixChar", "Saparator", "SaparatorPosition");
        }

        public DataTable NoMask
        {
            get { return Tables["NoMask"]; }
        }

        public DataTable NoMaskDet
        {
            get { return Tables["NoMaskDet"]; }
        }
    }
}
