using System;

namespace Common.Model
{
    /// <summary>
    /// A configuration entry with the value that applies (to a user, where one is named).
    /// </summary>
    public class Config
    {
        public string ConfigMastId { get; set; }
        public string ConfigName { get; set; }
        public string ValueType { get; set; }
        public double NumValue { get; set; }
        public string CharValue { get; set; }
        public DateTime DtValue { get; set; }
        public string AnyValue { get; set; }
    }
}
