/*
 * Serializable set of console log-format switches with a copy constructor and value equality. The
 * format property turns the three booleans into combined LogFormat flags.
 */
using System;

namespace RenbeVik.GMConsole
{
    [Serializable]
    public class LogFormatConfig : IEquatable<LogFormatConfig>
    {
        public bool sender = true;
        public bool datetime = false;
        public string dateTimeFormat = "dd/MM/yy HH:mm";
        public bool type = false;

        public LogFormatConfig()
        {

        }

        public LogFormatConfig(LogFormatConfig format)
        {
            sender = format.sender;
            datetime = format.datetime;
            dateTimeFormat = format.dateTimeFormat;
            type = format.type;
        }

        /// <summary>
        /// Compares all four fields. other must not be null, because its fields are read directly.
        /// </summary>
        public bool Equals(LogFormatConfig other)
        {
            if (sender != other.sender) return false;
            if (datetime != other.datetime) return false;
            if (dateTimeFormat != other.dateTimeFormat) return false;
            if (type != other.type) return false;
            return true;
        }

        public LogFormat format
        {
            get
            {
                // Starts with no flags; for example, sender and type true give Sender | Type.
                // dateTimeFormat does not affect the flags.
                LogFormat config = 0;
                if (sender)
                {
                    config |= LogFormat.Sender;
                }

                if (datetime)
                {
                    config |= LogFormat.DateTime;
                }

                if (type)
                {
                    config |= LogFormat.Type;
                }
                return config;
            }
        }
    }
}
