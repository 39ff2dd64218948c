/*
 * Holds one data entry: an address, an integer value with a minimum and maximum, a byte slave
 * number, several text fields and three display flags. Only Value, IsSelect, IsUpdateShow and
 * IsSetShow raise PropertyChanged, so bound views refresh only for those. The others just store
 * what they are given. OnPropertyChanged calls each subscriber separately, so one failing handler
 * cannot block the rest.
 */
using System;
using System.ComponentModel;

namespace ModbusRTU
{
   public class DataInfo : INotifyPropertyChanged
    {
        private ushort addr;

        public ushort Addr
        {
            get { return addr; }
            set { addr = value; }
        }

        /// <summary>
        /// Backing field for Value. The setter does not check MinValue or MaxValue, so any int is
        /// stored.
        /// </summary>
        private int value1;

        public int Value
        {
            get { return value1; }
            set {
                value1 = value;
                // Fires on every assignment, even when the new value equals the old one.
                OnPropertyChanged("Value");
            }        
        }

        /// <summary>
        /// Description, MaxValue, MinValue, SlaveNum, Property, Information and Note raise no
        /// change event, so bindings do not see later changes to them.
        /// </summary>
        private string description;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private int maxValue;

        public int MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        private int minValue;

        public int MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

       /// <summary>
       /// Being a byte, the slave number can only hold 0 through 255.
       /// </summary>
       private byte slaveNum;

        public byte SlaveNum
        {
            get { return slaveNum; }
            set { slaveNum = value; }
        }

        private string property;

        public string Property
        {
            get { return property; }
            set {
                property = value;
            }
        }

        private string information;

        public string Information
        {
            get { return information; }
            set {
                information = value;
            }
        }

        private string note;

        public string Note
        {
            get { return note; }
            set {
                note = value;
            }
        }

        private bool isSelect;

        public bool IsSelect
        {
            get { return isSelect; }
            set {
                isSelect = value;
                OnPropertyChanged("IsSelect");
            }
        }

        private bool isUpdateShow;

        public bool IsUpdateShow
        {
            get { return isUpdateShow; }
            set {
                isUpdateShow = value;
                OnPropertyChanged("IsUpdateShow");
            }
        }

        private bool isSetShow;

        public bool IsSetShow
        {
            get { return isSetShow; }
            set {
                isSetShow = value;
                OnPropertyChanged("IsSetShow");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // if the handler is not null, then call the handler with this class instance and the event arguments
            // which are the name of the property that's changed
            PropertyChangedEventHandler handler = PropertyChanged;
            // With no subscribers the delegate is null and no event is raised.
            if (handler != null)
            {
                // Each handler is called on its own, and any exception it throws is swallowed. A
                // throwing handler therefore neither stops later handlers nor reaches the property
                // setter.
                foreach (Delegate item in handler.GetInvocationList())
                {
                    try
                    {
                        PropertyChangedEventHandler single = item as PropertyChangedEventHandler;
                        single(this, new PropertyChangedEventArgs(propertyName));
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
