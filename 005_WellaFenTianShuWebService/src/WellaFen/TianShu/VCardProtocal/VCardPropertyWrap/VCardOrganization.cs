/*
 * Holds the three parts of a vCard organization value (company, department and title) in a fixed
 * array. Each property setter stores null as an empty string and raises PropertyChanged. Raw text
 * is split at semicolons not preceded by a backslash, both by the constructor and by the static
 * Get methods, which read one part without creating an instance. ToString joins the slots back
 * together with semicolons.
 */
namespace WellaFen.TianShu.VCardProtocal.VCardPropertyWrap
{
    using System.ComponentModel;
    using System.Linq;

    public sealed class VCardOrganization : INotifyPropertyChanged
    {
        /// <summary>
        /// Slots the parsed value does not reach stay null, and the getters return them as null.
        /// </summary>
        private readonly string[] _data = new string[3];

        public VCardOrganization()
        {
        }

        /// <summary>
        /// E.g. "Acme;Sales" sets the company and department and leaves the title null; text after
        /// a third unescaped semicolon is dropped.
        /// </summary>
        public VCardOrganization(string semicolonSeparatedValue)
        {
            if (string.IsNullOrEmpty(semicolonSeparatedValue)) return;

            int length = semicolonSeparatedValue.Length;
            int fieldID = 0;
            int fieldStart = 0;
            for (int i = 0; i < length; i++)
            {
                if (fieldID > 2) return;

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
                    // Skips the escaped character, keeping the backslash, so an escaped semicolon
                    // stays inside the field.
                    ++i;
                }
            }

            if (fieldID <= 2 && fieldStart < length)
            {
                _data[fieldID] = semicolonSeparatedValue.Substring(fieldStart, length - fieldStart);
            }
        }
        
        #region Public Members

        public string Company
        {
            get
            {
                return _data[0];
            }

            set
            {
                _data[0] = value ?? string.Empty;
                SendPropertyChanged("Company");
            }
        }

        public string Department
        {
            get
            {
                return _data[1];
            }

            set
            {
                _data[1] = value ?? string.Empty;
                SendPropertyChanged("Department");
            }
        }

        public string Title
        {
            get
            {
                return _data[2];
            }

            set
            {
                _data[2] = value ?? string.Empty;
                SendPropertyChanged("Title");
            }
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Null slots add nothing, so a new instance with only Title set to CEO gives ";;CEO".
        /// </summary>
        public override string ToString()
        {
            return _data.Aggregate((aggr, e) => aggr + ";" + e);
        }

        public static implicit operator string(VCardOrganization org)
        {
            return org.ToString();
        }

        /// <summary>
        /// Index 2, the last, returns the whole remainder including further semicolons, so
        /// "Acme;Sales;CEO;x" gives "CEO;x". Earlier indexes stop at the next unescaped semicolon,
        /// and a missing field gives an empty string.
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
                        if (index < 2)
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

        public static string GetCompany(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 0);
        }

        public static string GetDepartment(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 1);
        }

        public static string GetTitle(string semicolonSeparatedValue)
        {
            return GetItemByIndex(semicolonSeparatedValue, 2);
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
