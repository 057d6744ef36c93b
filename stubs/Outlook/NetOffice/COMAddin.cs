// Stand-in for NetOffice.OutlookApi.Tools.COMAddin: the base class of an Outlook COM add-in.
// Outlook's connect/disconnect calls become the OnConnection/OnDisconnection events, and the
// ribbon XML is the embedded resource named by the add-in's [CustomUI] attribute.
using System;
using System.IO;
using NetOffice.Tools;

namespace NetOffice.OutlookApi.Tools
{
    public delegate void OnConnectionEventHandler(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom);

    public delegate void OnDisconnectionEventHandler(ext_DisconnectMode removeMode, ref Array custom);

    public class COMAddin : IDTExtensibility2
    {
        public event OnConnectionEventHandler OnConnection;

        public event OnDisconnectionEventHandler OnDisconnection;

        void IDTExtensibility2.OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            var handler = OnConnection;
            if (handler != null)
                handler(application, connectMode, addInInst, ref custom);
        }

        void IDTExtensibility2.OnDisconnection(ext_DisconnectMode removeMode, ref Array custom)
        {
            var handler = OnDisconnection;
            if (handler != null)
                handler(removeMode, ref custom);
        }

        /// <summary>
        /// Returns the text of the resource named by [CustomUI] in the add-in's assembly.
        /// </summary>
        public virtual string GetCustomUI(string ribbonId)
        {
            var attributes = GetType().GetCustomAttributes(typeof(CustomUIAttribute), true);
            using (var stream = GetType().Assembly.GetManifestResourceStream(((CustomUIAttribute)attributes[0]).Value))
            {
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }
    }
}
