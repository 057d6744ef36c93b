using System.Collections.Generic;

namespace WellaFen.CamCard.Outlook.COM.Manage.Sync
{
    /// <summary>
    /// Phone number placement: the first number of a kind goes to its Outlook field, the others
    /// into a list that is merged into the notes.
    /// </summary>
    internal class TelHelp
    {
        private readonly List<PropertyHelp> _list = new List<PropertyHelp>();

        /// <summary>
        /// Numbers of this kind seen so far; the caller counts each one before AddFunction.
        /// </summary>
        public int Count { get; set; }

        public List<PropertyHelp> List { get { return _list; } }

        /// <summary>
        /// False for the first number (the caller puts it in the Outlook field); after that adds
        /// the number to List and returns true.
        /// </summary>
        public bool AddFunction(PropertyHelp property)
        {
            if (Count <= 1)
                return false;
            _list.Add(property);
            return true;
        }
    }
}
