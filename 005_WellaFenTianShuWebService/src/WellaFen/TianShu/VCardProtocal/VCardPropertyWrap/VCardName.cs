/*
 * Holds the five parts of a vCard name value in a fixed array and exposes each as a property that
 * raises PropertyChanged when set. The constructor and the static Get methods split the raw value
 * at semicolons not preceded by a backslash, skipping the character after a backslash without
 * unescaping it. The Get methods read a single part from raw text without creating an instance.
 * ToString joins the five slots back together with semicolons.
 */
namespace WellaFen.TianShu.VCardProtocal.VCardPropertyWrap
{
    using System.ComponentModel;
    using System.Linq;

    public sealed class VCardName : INotifyPropertyChanged
    {
        /// <summary>
        /// Slots the parsed value does not reach stay null and are returned as null; setters store
        /// a null value as an empty string.
        /// </summary>
        private readonly string[] _data = new string[5];

        public VCardName()
        {
        }

        /// <summary>
        /// E.g. "Doe;John" fills slots 0 and 1 and leaves 2 to 4 null; an empty segment between
        /// semicolons becomes an empty string. Any text after a fifth unescaped semicolon is
        /// dropped.
        /// </summary>
        public VCardName(string semicolonSeparatedValue)
        {
            if (string.IsNullOrEmpty(semicolonSeparatedValue)) return;

            int length = semicolonSeparatedValue.Length;
            int fieldID = 0; // last(0) first(1) middle(2) prefix(3) suffix(4)
            int fieldStart = 0;
            for (int i = 0; i < length; i++)
            {
                if (fieldID > 4) return;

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
                    // Skips the escaped character, keeping the backslash, so a backslash-semicolon
                    // pair does not end the field.
                    ++i;
                }
            }

            // Keeps the final segment unless the value ended with a semicolon.
            if (fieldID <= 4 && fieldStart < length)
            {
                _data[fieldID] = semicolonSeparatedValue.Substring(fieldStart, length - fieldStart);
            }
        }
        
        #region Public Members

        public string FirstName
        {
            get
            {
                return _data[1];
            }

            set
            {
                _data[1] = value ?? string.Empty;
                SendPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get
            {
                return _data[0];
            }

            set
            {
                _data[0] = value ?? string.Empty;
                SendPropertyChanged("LastName");
            }
        }

        public string MiddleName
        {
            get
            {
                return _data[2];
            }

            set
            {
                _data[2] = value ?? string.Empty;
                SendPropertyChanged("MiddleName");
            }
        }

        public string Prefix
        {
            get
            {
                return _data[3];
            }

            set
            {
                _data[3] = value ?? string.Empty;
                SendPropertyChanged("Prefix");
            }
        }

        public string Suffix
        {
            get
            {
                return _data[4];
            }

            set
            {
                _data[4] = value ?? string.Empty;
                SendPropertyChanged("Suffix");
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Null slots add nothing, so a new name with only FirstName set to John gives ";John;;;".
        /// </summary>
        public override string ToString()
        {
            return _data.Aggregate((aggr, e) => aggr + ";" + e);
        }

        public static implicit operator string(VCardName name)
        {
            return name.ToString();
        }

        /// <summary>
        /// Fields end at the next unescaped semicolon, except index 4, which takes the whole
        /// remainder including any further semicolons. E.g. for "Doe;John;Q", index 1 gives John
        /// and index 3 gives empty because that field is missing.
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
                        if (index < 4)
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
        /// Each static getter reads one part from raw text without creating an instance.
        /// </summary>
        public static string GetLastName(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 0);
        }

        public static string GetFirstName(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 1);
        }

        public static string GetMiddleName(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 2);
        }

        public static string GetPrefix(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 3);
        }

        public static string GetSuffix(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 4);
        }

        #endregion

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
    }
}
