using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace DaldaLia.Net
{
    /// <summary>
    /// Represents range for network ports.
    /// </summary>
    [Serializable]
    [DataContract]
    [System.Diagnostics.DebuggerDisplay("{ToString()}")]
    public sealed class PortRange : INotifyPropertyChanged
    {
        /// <summary>
        /// Construct instance of PortRange.
        /// </summary>
        /// <param name="lower">Lower range port number.</param>
        /// <param name="upper">Upper range port number.</param>
        public PortRange(ushort lower, ushort upper)
        {
            // No ordering is enforced; if lower is greater than upper, IsValid is false for every
            // port.
            LowerPort = lower;
            UpperPort = upper;
        }
        /// <summary>
        /// Determine if port number falls into the range.
        /// </summary>
        /// <param name="port">Port number.</param>
        /// <returns>Boolean.</returns>
        public Boolean IsValid(ushort port)
        {
            // Both ends are inclusive: the range 80-90 contains 80 and 90, and 80-80 holds exactly
            // one port.
            return (port >= LowerPort && port <= UpperPort);
        }
        /// <summary>
        /// Returns string representation of port range.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // Produces the form "lower-upper", for example "80-90".
            return LowerPort.ToString() + "-" + UpperPort.ToString();
        }
        /// <summary>
        /// Clone the port range.
        /// </summary>
        /// <returns>A strongly type PortRange</returns>
        public PortRange Clone()
        {
            // Only the two port values are copied; PropertyChanged subscribers are not carried
            // over.
            return new PortRange(LowerPort, UpperPort);
        }
        /// <summary>
        /// Get or set lower port range. 
        /// </summary>
        [DataMember]
        public ushort LowerPort
        {
            get { return lowerport; }
            set 
            {
                lowerport = value; 
                // The event fires on every set, even when the value is unchanged.
                OnPropertyChanged("LowerPort");
            }
        }
        /// <summary>
        /// Get or set upper port range.
        /// </summary>
        [DataMember]
        public ushort UpperPort
        {
            get { return upperport; }
            set 
            { 
                upperport = value;
                // The event fires on every set, even when the value is unchanged.
                OnPropertyChanged("UpperPort");
            }
        }
        /// <summary>
        /// Implements the INotifyPropertyChange interface.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private ushort lowerport;
        private ushort upperport;
    }
}
