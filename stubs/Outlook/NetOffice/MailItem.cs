// Stand-in for NetOffice.OutlookApi.MailItem, Recipients and Attachments: a mail being composed.
// Display() stands for Outlook's mail window: it prints the mail.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NetOffice.OutlookApi
{
    public class MailItem : COMObject
    {
        private readonly Recipients _recipients = new Recipients();
        private readonly Attachments _attachments = new Attachments();

        internal MailItem()
        {
        }

        public Recipients Recipients { get { return _recipients; } }
        public Attachments Attachments { get { return _attachments; } }
        public string Subject { get; set; }
        public string Body { get; set; }

        public void Display()
        {
            var text = new StringBuilder();
            text.AppendLine("To: " + string.Join("; ", _recipients.Names));
            text.AppendLine("Subject: " + Subject);
            foreach (var attachment in _attachments.Sources)
                text.AppendLine("Attachment: " + attachment);
            text.AppendLine();
            text.AppendLine(Body);
            Console.WriteLine("[Outlook] Mail window:");
            Console.WriteLine(text);
        }
    }

    public class Recipients : COMObject
    {
        internal readonly List<string> Names = new List<string>();

        /// <summary>
        /// Returns nothing and resolves no address, whereas Outlook returns the new Recipient.
        /// </summary>
        public void Add(string name)
        {
            Names.Add(name);
        }
    }

    public class Attachments : COMObject
    {
        internal readonly List<string> Sources = new List<string>();

        /// <summary>
        /// Attaches the file named by source (type 1 = olByValue).
        /// </summary>
        public void Add(object source, object type, object position, object displayName)
        {
            // The type, position and displayName arguments are ignored and nothing is returned,
            // whereas Outlook returns the new Attachment.
            var path = source.ToString();
            if (!File.Exists(path))
                throw new System.Runtime.InteropServices.COMException("Cannot find the file " + path);
            Sources.Add(path);
        }
    }
}
