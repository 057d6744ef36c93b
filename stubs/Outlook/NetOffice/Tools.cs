// Stand-in for NetOffice.Tools: the add-in registration attributes and the connect/disconnect
// modes and interface through which Outlook (here the stand-in's host program) starts an add-in.
using System;

namespace NetOffice.Tools
{
    public enum ext_ConnectMode
    {
        ext_cm_Startup = 1
    }

    public enum ext_DisconnectMode
    {
        ext_dm_HostShutdown = 0
    }

    public enum RegistrySaveLocation
    {
        LocalMachine
    }

    /// <summary>
    /// What Outlook calls on a COM add-in when it loads and unloads it.
    /// </summary>
    public interface IDTExtensibility2
    {
        void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom);
        void OnDisconnection(ext_DisconnectMode removeMode, ref Array custom);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class COMAddinAttribute : Attribute
    {
        public COMAddinAttribute(string name, string description, int loadBehavior)
        {
        }
    }

    /// <summary>
    /// Names the embedded resource holding the add-in's ribbon XML.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CustomUIAttribute : Attribute
    {
        public CustomUIAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegistryLocationAttribute : Attribute
    {
        public RegistryLocationAttribute(RegistrySaveLocation value)
        {
        }
    }
}
