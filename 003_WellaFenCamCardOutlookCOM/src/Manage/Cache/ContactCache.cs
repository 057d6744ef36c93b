/*
 * Builds an in-memory index of Outlook contacts, grouped by contacts subfolder and keyed by each
 * contact's X-IS-CID user property. InitContactList opens the default Contacts folder through the
 * MAPI namespace and keeps only subfolders whose names contain the current user's name prefix. It
 * then fills ContactList with the ContactItem objects found there. OutlookApplication and
 * UserDao.CurrentUser must be set before the call.
 */
using System;
using System.Collections.Generic;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
namespace WellaFen.CamCard.Outlook.COM.Manage.Cache
{
    internal static class ContactCache
    {
        /// <summary>
        /// Must be set before InitContactList runs; it is dereferenced before the try block, so an
        /// exception there reaches the caller instead of being logged.
        /// </summary>
        public static Application OutlookApplication;

        #region ContactList
        /// <summary>
        /// The outer key is the subfolder name and the inner key is the contact's X-IS-CID value.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, ContactItem>> ContactList = new Dictionary<string, Dictionary<string, ContactItem>>();

        public static void InitContactList()
        {
            var outlookFolder = OutlookApplication.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderContacts);
            try
            {
                // This is the text before the first '@'; a name without '@' is used whole.
                var prefix = UserDao.CurrentUser.UserName.Split('@')[0];

                foreach (MAPIFolder folder in outlookFolder.Folders)
                {
                    var folderName = folder.Name;
                    if (folderName.Contains(prefix))
                    {
                        // Repeated calls reuse the existing dictionary, so cached folders and
                        // contacts stay and only new IDs are added.
                        if (!ContactList.ContainsKey(folderName))
                        {
                            ContactList.Add(folderName, new Dictionary<string, ContactItem>());
                        }
                        var dictionaryForContact = ContactList[folderName];

                        // Outlook item collections are 1-based, so the index runs from 1 to Count
                        // inclusive.
                        for (int index = 1; folder.Items.Count >= index; index++)
                        {
                            var contact = folder.Items[index];
                            if (contact is ContactItem)
                            {
                                var eachContact = contact as ContactItem;
                               var idProperty = eachContact.UserProperties.Find("X-IS-CID");
                               // Contacts without the property are skipped; for a duplicate ID the
                               // first contact stored wins.
                               if (idProperty != null && !dictionaryForContact.ContainsKey(idProperty.Value.ToString()))
                                {
                                    dictionaryForContact.Add(idProperty.Value.ToString(), eachContact);
                                }
                            }
                            else
                            {
                                try
                                {
                                    // Non-contact items are not cached, so they are released at
                                    // once; release errors are ignored.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(contact);
                                }
                                catch {}
                            }
                            
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.WriteException("Login Sucessfully Handler", "Build Contact Cache Occur Error", exception);
            }
        }
        #endregion
    }
}
