// Stand-in for NetOffice.OutlookApi.ContactItem, UserProperties and UserProperty: an Outlook
// contact with its fields and named user properties, kept in an in-memory folder.
using System;
using System.Collections.Generic;
using System.Linq;
using NetOffice.OutlookApi.Enums;

namespace NetOffice.OutlookApi
{
    public class ContactItem : COMObject
    {
        private readonly MAPIFolder _defaultFolder;
        private readonly UserProperties _userProperties = new UserProperties();
        private MAPIFolder _parent;
        private string _fullName = "";

        internal ContactItem(MAPIFolder defaultFolder)
        {
            _defaultFolder = defaultFolder;
        }

        public UserProperties UserProperties { get { return _userProperties; } }

        /// <summary>
        /// As in Outlook, an empty full name is composed from the name parts.
        /// </summary>
        public string FullName
        {
            get
            {
                return !string.IsNullOrEmpty(_fullName) ? _fullName
                    : string.Join(" ", new[] { FirstName, MiddleName, LastName }.Where(s => !string.IsNullOrEmpty(s)));
            }
            set { _fullName = value; }
        }

        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string NickName { get; set; }
        public string CompanyName { get; set; }
        public string Department { get; set; }
        public string JobTitle { get; set; }
        public string AssistantName { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public string IMAddress { get; set; }
        public string WebPage { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string HomeFaxNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string OtherFaxNumber { get; set; }
        public string PagerNumber { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressCountry { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressStreet { get; set; }
        public string OtherAddressCity { get; set; }
        public string OtherAddressCountry { get; set; }
        public string OtherAddressPostalCode { get; set; }
        public string OtherAddressState { get; set; }
        public string OtherAddressStreet { get; set; }
        public string Categories { get; set; }
        public string Body { get; set; }
        public DateTime Birthday { get; set; }
        public DateTime Anniversary { get; set; }

        /// <summary>
        /// Stores the item; a new item goes to the default Contacts folder.
        /// </summary>
        public void Save()
        {
            // Save on an item that is already in a folder does nothing here. Its fields live in
            // memory, so changes take effect without saving, whereas Outlook stores changes only
            // on Save.
            if (_parent == null)
                Store(_defaultFolder);
        }

        /// <summary>
        /// Moves (and so saves) the item into the folder and returns it there.
        /// </summary>
        public object Move(MAPIFolder destFolder)
        {
            if (_parent != null)
                _parent.Items.Remove(this);
            Store(destFolder);
            // Returns this same instance, whereas Outlook returns the item object in the
            // destination folder.
            return this;
        }

        public void Delete()
        {
            // Delete only drops the item from its folder, whereas Outlook moves it to the Deleted
            // Items folder.
            if (_parent != null)
                _parent.Items.Remove(this);
            _parent = null;
        }

        private void Store(MAPIFolder folder)
        {
            _parent = folder;
            folder.Items.Add(this);
        }
    }

    public class UserProperties : COMObject
    {
        private readonly List<UserProperty> _list = new List<UserProperty>();

        /// <summary>
        /// The property of that name, or null.
        /// </summary>
        public UserProperty Find(string name)
        {
            lock (_list) return _list.FirstOrDefault(p => p.Name == name);
        }

        public UserProperty Add(string name, OlUserPropertyType type)
        {
            // The type argument is ignored, so Value takes any object, whereas Outlook gives the
            // new property that type.
            lock (_list)
            {
                var property = new UserProperty(name);
                _list.Add(property);
                return property;
            }
        }
    }

    public class UserProperty : COMObject
    {
        internal UserProperty(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }
        public object Value { get; set; }
    }
}
