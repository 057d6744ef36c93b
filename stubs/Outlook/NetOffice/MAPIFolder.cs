// Stand-in for NetOffice.OutlookApi.MAPIFolder, Folders and Items: an in-memory folder tree of
// Outlook items. Item indexes are 1-based as in Outlook; a missing folder throws a COMException
// as Outlook does.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NetOffice.OutlookApi
{
    public class MAPIFolder : COMObject
    {
        private readonly Folders _folders;
        private readonly Items _items = new Items();

        internal MAPIFolder(string name)
        {
            Name = name;
            _folders = new Folders();
        }

        public string Name { get; private set; }
        public Folders Folders { get { return _folders; } }
        public Items Items { get { return _items; } }

        /// <summary>
        /// Whether the contact folder is offered as an address book.
        /// </summary>
        public bool ShowAsOutlookAB { get; set; }
    }

    public class Folders : COMObject, IEnumerable<MAPIFolder>
    {
        private readonly List<MAPIFolder> _list = new List<MAPIFolder>();

        public MAPIFolder this[string name]
        {
            get
            {
                lock (_list)
                {
                    var folder = _list.FirstOrDefault(f => f.Name == name);
                    if (folder == null)
                        throw new COMException("The attempted operation failed. An object could not be found.");
                    return folder;
                }
            }
        }

        /// <summary>
        /// Creates a sub-folder; a name already there throws.
        /// </summary>
        public MAPIFolder Add(string name)
        {
            lock (_list)
            {
                if (_list.Any(f => f.Name == name))
                    throw new COMException(string.Format("Cannot create the folder. A folder named {0} already exists.", name));
                var folder = new MAPIFolder(name);
                _list.Add(folder);
                return folder;
            }
        }

        public IEnumerator<MAPIFolder> GetEnumerator()
        {
            lock (_list) return _list.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Unlike Outlook's Items, this has no public Add and no enumeration; items arrive here only
    /// through ContactItem's Save and Move.
    /// </summary>
    public class Items : COMObject
    {
        private readonly List<object> _list = new List<object>();

        public int Count
        {
            get { lock (_list) return _list.Count; }
        }

        public object this[int index]
        {
            // An index outside 1..Count throws ArgumentOutOfRangeException here, not Outlook's
            // COMException.
            get { lock (_list) return _list[index - 1]; }
        }

        internal void Add(object item)
        {
            lock (_list) _list.Add(item);
        }

        internal void Remove(object item)
        {
            lock (_list) _list.Remove(item);
        }
    }
}
