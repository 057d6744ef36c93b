/*
 * Holds a two-part value, last name then first name. Unlike the other wrappers, it splits with
 * String.Split on every semicolon, so a backslash before a semicolon does not keep it in the
 * field. Setters store null as an empty string and raise PropertyChanged, and ToString joins the
 * two slots with one semicolon.
 */
namespace WellaFen.TianShu.VCardProtocal.VCardPropertyWrap
{
    using System;
    using System.ComponentModel;
    using System.Linq;

    public sealed class VCardPyName : INotifyPropertyChanged
    {
        private readonly string[] _data = new string[2];
        public VCardPyName()
        {
        }

        /// <summary>
        /// Only the first two parts are kept: "Li;Lei;x" gives Li and Lei, and a value without a
        /// semicolon leaves FirstName null.
        /// </summary>
        public VCardPyName(string semicolonSeparatedValue)
        {
            if (string.IsNullOrEmpty(semicolonSeparatedValue)) return;

            string[] parts = semicolonSeparatedValue.Split(';');

            for (int i = 0; i < Math.Min(parts.Length, 2); i++)
            {
                _data[i] = parts[i];
            }                      
        }

        #region Public Members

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

        #endregion

        #region Static Methods

        /// <summary>
        /// A null slot adds nothing, so an instance with only LastName set to Li gives "Li;".
        /// </summary>
        public override string ToString()
        {
            return _data.Aggregate((aggr, e) => aggr + ";" + e);
        }

        public static implicit operator string(VCardPyName pyName)
        {
            return pyName.ToString();
        }

        public static string GetPyLastName(string semicolonSeparatedValue)
        {
            if (string.IsNullOrEmpty(semicolonSeparatedValue)) return string.Empty;

            string[] parts = semicolonSeparatedValue.Split(';');

            // Split always returns at least one element, so parts[0] exists for any non-empty
            // input.
            return parts[0];
        }

        public static string GetPyFirstName(string semicolonSeparatedValue)
        {
            if (string.IsNullOrEmpty(semicolonSeparatedValue)) return string.Empty;

            string[] parts = semicolonSeparatedValue.Split(';');

            return parts.Length >= 2 ? parts[1] : string.Empty;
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
