/*
 * Holds one CNC command entry: its command, code, a dimension measured from the start or end, a
 * length and a tolerance. Each property setter stores the value and then raises PropertyChanged
 * with that property's name, so bound views can refresh.
 */
using System.ComponentModel;

namespace DrataRo.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public class CncCommandInfo : INotifyPropertyChanged
    {
        private CncCommand command;
        /// <summary>
        /// Starts as an empty string rather than null, so CommandCode never returns null after the
        /// parameterless constructor.
        /// </summary>
        private string commandCode = "";
        private double dimensionFromStartEnd;
        private double commandLength;
        private double commandTolerance;

        /// <summary>
        /// Leaves command at its default value and the numeric fields at zero; values are then
        /// expected to arrive through the setters.
        /// </summary>
        public CncCommandInfo() { }

        /// <summary>
        /// Writes the fields directly, so no PropertyChanged events fire during construction.
        /// </summary>
        public CncCommandInfo(CncCommand command, string commandCode, double dimensionFromStartEnd, double commandLength, double commandTolerance)
        {
            this.command = command;
            this.commandCode = commandCode;
            this.dimensionFromStartEnd = dimensionFromStartEnd;
            this.commandLength = commandLength;
            this.commandTolerance = commandTolerance;
        }

        public CncCommand Command
        {
            get
            {
                return this.command;
            }
            set
            {
                this.command = value;
                // Raised after the field is stored and on every assignment, even when the value is
                // unchanged; the null-conditional call skips it when no handler is subscribed.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Command)));
            }
        }

        public string CommandCode
        {
            get
            {
                return this.commandCode;
            }
            set
            {
                this.commandCode = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CommandCode)));
            }
        }

        public double DimensionFromStartEnd
        {
            get
            {
                return this.dimensionFromStartEnd;
            }
            set
            {
                this.dimensionFromStartEnd = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DimensionFromStartEnd)));
            }
        }

        public double CommandTolerance
        {
            get
            {
                return this.commandTolerance;
            }
            set
            {
                this.commandTolerance = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CommandTolerance)));
            }
        }

        public double CommandLength
        {
            get
            {
                return this.commandLength;
            }
            set
            {
                this.commandLength = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CommandLength)));
            }
        }

        /// <summary>
        /// Each of the five setters raises this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
