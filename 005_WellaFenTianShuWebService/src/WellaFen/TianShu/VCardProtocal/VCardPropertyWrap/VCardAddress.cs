/*
 * Holds the seven semicolon-separated parts of a vCard address value in a fixed array, from slot 1
 * (extended) up to slot 6 (country). Slot 0 has no property, but the constructor fills it and
 * ToString writes it. The constructor and the static Get methods both scan for semicolons not
 * preceded by a backslash, skipping the character after each backslash without unescaping it. Each
 * property setter raises PropertyChanged with the property's name, and ToString joins all slots
 * back into one value.
 */
namespace WellaFen.TianShu.VCardProtocal.VCardPropertyWrap
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Globalization;

    public sealed class VCardAddress : INotifyPropertyChanged
    {
        /// <summary>
        /// Slots stay null until they are set or reached by the parsed value.
        /// </summary>
        private readonly string[] _data = new string[7];

        public VCardAddress()
        {
        }

        /// <summary>
        /// E.g. "a;b;c" fills slots 0 to 2 with a, b and c and leaves the rest null; an empty
        /// segment between two semicolons becomes an empty string. Parsing stops after seven
        /// fields, so any text after a seventh unescaped semicolon is dropped.
        /// </summary>
        public VCardAddress(string semicolonSeparatedValue)
        {
            if (string.IsNullOrEmpty(semicolonSeparatedValue)) return;

            int length = semicolonSeparatedValue.Length;
            int fieldID = 0;
            int fieldStart = 0;
            for (int i = 0; i < length; i++)
            {
                if (fieldID > 6) return;

                char cur = semicolonSeparatedValue[i];
                if (cur == ';')
                {
                    _data[fieldID] = fieldStart == i ? 
                        string.Empty : semicolonSeparatedValue.Substring(fieldStart, i - fieldStart);

                    fieldStart = i + 1;
                    ++fieldID;
                }
                else if (cur == '\\') // BACK-SLASH
                {
                    // Skips the escaped character so an escaped semicolon stays inside the field;
                    // the backslash itself is kept.
                    ++i;
                }
            }

            // Stores the final unterminated segment; a value ending in a semicolon leaves the next
            // slot null.
            if (fieldID <= 6 && fieldStart < length)
            {
                _data[fieldID] = semicolonSeparatedValue.Substring(fieldStart, length - fieldStart);
            }
        }
                
        public string Country
        {
            get
            {
                // Unlike the other getters, this one replaces a null slot with an empty string and
                // stores it back. Its setter, unlike the others, stores null as given.
                return _data[6] = _data[6] ?? string.Empty;
            }

            set
            {
                _data[6] = value;
                SendPropertyChanged("Country");
            }
        }

        public string Postcode
        {
            get
            {
                return _data[5];
            }

            set
            {
                _data[5] = value ?? string.Empty;
                SendPropertyChanged("Postcode");
            }
        }

        public string State
        {
            get
            { 
                return _data[4];
            }

            set
            {
                _data[4] = value ?? string.Empty;
                SendPropertyChanged("State");
            }
        }

        public string City
        {
            get
            {
                return _data[3];
            }

            set
            {
                _data[3] = value ?? string.Empty;
                SendPropertyChanged("City");
            }
        }

        public string Street
        {
            get
            {
                return _data[2];
            }

            set
            {
                _data[2] = value ?? string.Empty;
                SendPropertyChanged("Street");
            }
        }

        public string Extended
        {
            get
            {
                return _data[1];
            }

            set
            {
                _data[1] = value ?? string.Empty;
                SendPropertyChanged("Extended");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        private void SendPropertyChanged(string propertyName)
        {
            // Copies the delegate first so that a handler removed between the check and the call
            // cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion


        #region Static Methods
        /// <summary>
        /// Null slots add nothing, so a new address with only City set to X gives ";;;X;;;".
        /// </summary>
        public override string ToString()
        {
            return _data.Aggregate((aggr, e) => aggr + ";" + e);            
        }

        /// <summary>
        /// For a Chinese, Japanese or Korean current culture the parts run country, state, city,
        /// street, extended; otherwise extended, street, city, state, country. The postcode follows
        /// on a new line in both orders. Leading spaces, then a trailing newline, then trailing
        /// spaces are trimmed, so an empty postcode leaves no blank line.
        /// </summary>
        public string ToMapString()
        {
            string result;
            //ja ko zh
            var language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower();
            if(language == "zh" || language == "ja" || language == "ko")
            {
                result = string.Format("{0} {1} {2} {3} {4} \n{5}", _data[6], _data[4], _data[3], _data[2], _data[1],
                                       _data[5]).TrimStart(' ').TrimEnd('\n').TrimEnd(' ');
            }
            else
            {
                result = string.Format("{0} {1} {2} {3} {4} \n{5}", _data[1], _data[2], _data[3], _data[4],
                                          _data[6], _data[5]).TrimStart(' ').TrimEnd('\n').TrimEnd(' ');
            }

           

            return result;
        }

        public static implicit operator string(VCardAddress address)
        {
            return address.ToString();
        }

        /// <summary>
        /// Fields before the last end at the next unescaped semicolon, while the last index, 6,
        /// takes the rest of the string, semicolons included. E.g. for "a;b;c", index 1 gives b,
        /// index 2 gives c from the final segment, and index 5 gives empty.
        /// </summary>
        private static string GetItemByIndex(string source, int index)
        {
            if (string.IsNullOrEmpty(source)) return string.Empty;

            int length = source.Length;
            int fieldId = 0;
            int fieldStart = 0;
            for (int i = 0; i < length; ++i)
            {
                char cur = source[i];
                if (cur == ';')
                {
                    if (fieldId == index)
                    {
                        //include the last data
                        if (index < 6)
                            return fieldStart == i
                                       ? string.Empty
                                       : source.Substring(fieldStart, i - fieldStart);
                       
                        return source.Substring(fieldStart, length - fieldStart);
                    }
                    fieldStart = i + 1;
                    ++fieldId;
                }
                else if (cur == '\\') // BACK-SLASH
                {
                    ++i;
                }
            }

            if (fieldId == index && fieldStart < length)
            {
                return source.Substring(fieldStart, length - fieldStart);
            }

            return string.Empty;
        }

        /// <summary>
        /// Each static getter reads one field from raw value text without creating an instance.
        /// </summary>
        public static string GetCountry(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 6);
        }

        public static string GetPostcode(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 5);
        }

        public static string GetState(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 4);
        }

        public static string GetCity(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 3);
        }

        public static string GetStreet(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 2);
        }

        public static string GetExtended(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 1);
        }

        #endregion
    }
}
