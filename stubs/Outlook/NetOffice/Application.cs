// Stand-in for NetOffice.OutlookApi.Application over an in-memory Outlook: its MAPI namespace
// with the default folders, item creation and the active explorer window.
using System;
using System.Collections.Generic;
using NetOffice.OfficeApi;
using NetOffice.OutlookApi.Enums;

namespace NetOffice.OutlookApi
{
    public class Application : COMObject, IDisposable
    {
        private readonly _NameSpace _session;
        private readonly Explorer _explorer;

        /// <summary>
        /// A new, empty Outlook reporting the given version (e.g. "15.0.4569.1506").
        /// </summary>
        public Application(string version)
        {
            Version = version;
            _session = new _NameSpace();
            _explorer = new Explorer();
        }

        /// <summary>
        /// Wraps the Outlook object handed to an add-in in OnConnection.
        /// </summary>
        public Application(COMObject parent, object comProxy)
        {
            var outlook = (Application)comProxy;
            Version = outlook.Version;
            _session = outlook._session;
            _explorer = outlook._explorer;
        }

        public string Version { get; private set; }

        public _NameSpace GetNamespace(string type)
        {
            return _session;
        }

        public Explorer ActiveExplorer()
        {
            return _explorer;
        }

        /// <summary>
        /// A new unsaved item; it joins a folder on Save or Move.
        /// </summary>
        public object CreateItem(OlItemType itemType)
        {
            if (itemType == OlItemType.olContactItem)
                return new ContactItem(_session.GetDefaultFolder(OlDefaultFolders.olFolderContacts));
            return new MailItem();
        }

        /// <summary>
        /// Releases this wrapper; Outlook and its data stay.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class _NameSpace : COMObject
    {
        private readonly Dictionary<OlDefaultFolders, MAPIFolder> _defaultFolders = new Dictionary<OlDefaultFolders, MAPIFolder>();

        public MAPIFolder GetDefaultFolder(OlDefaultFolders folderType)
        {
            lock (_defaultFolders)
            {
                MAPIFolder folder;
                if (!_defaultFolders.TryGetValue(folderType, out folder))
                {
                    folder = new MAPIFolder("Contacts");
                    _defaultFolders.Add(folderType, folder);
                }
                return folder;
            }
        }
    }

    /// <summary>
    /// An Outlook main window; only its command bars are used.
    /// </summary>
    public class Explorer : COMObject
    {
        private readonly CommandBars _commandBars = new CommandBars();

        public CommandBars CommandBars { get { return _commandBars; } }
    }
}
