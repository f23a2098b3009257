using System.Data;

namespace BusinessRules.Rep
{
    /// <summary>
    /// This class is the base class which defines methods to print the
    /// report/reports. This print methods can be overriden in the derived 
    /// class to implement the customised print functionality.
    /// </summary>
    public class BasePrint
    {
        public BasePrint() { }
        /// <summary>
        /// Both overloads do nothing by default. Derived reports override the form they use.
        /// </summary>
        public virtual void print() { }
        public virtual void print(DataSet ds) {}
    }
}
