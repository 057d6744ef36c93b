// Stand-in for NetOffice.OfficeApi: the ribbon interfaces Outlook hands to ribbon callbacks, and
// the legacy command bars (toolbars with buttons) of an Outlook explorer window.
using System.Collections;
using System.Collections.Generic;

namespace NetOffice.OfficeApi
{
    /// <summary>
    /// The loaded ribbon; the host program implements it.
    /// </summary>
    public interface IRibbonUI
    {
        /// <summary>
        /// Asks Outlook to call the control's callbacks again.
        /// </summary>
        void InvalidateControl(string controlId);
    }

    /// <summary>
    /// The ribbon control a callback is called for; the host program implements it.
    /// </summary>
    public interface IRibbonControl
    {
    }

    public enum MsoControlType
    {
        msoControlButton = 1
    }

    public delegate void CommandBarButton_ClickEventHandler(CommandBarButton ctrl, ref bool cancelDefault);

    /// <summary>
    /// The command bars of an explorer window.
    /// </summary>
    public class CommandBars : COMObject, IEnumerable<CommandBar>
    {
        private readonly List<CommandBar> _bars = new List<CommandBar>();

        public CommandBar Add(string name)
        {
            var bar = new CommandBar { Name = name };
            _bars.Add(bar);
            return bar;
        }

        public IEnumerator<CommandBar> GetEnumerator()
        {
            return _bars.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class CommandBar : COMObject
    {
        private readonly CommandBarControls _controls = new CommandBarControls();

        public string Name { get; set; }
        public bool Visible { get; set; }
        public CommandBarControls Controls { get { return _controls; } }
    }

    public class CommandBarControls : COMObject, IEnumerable<CommandBarControl>
    {
        private readonly List<CommandBarControl> _controls = new List<CommandBarControl>();

        /// <summary>
        /// Adds a control at the end of the bar: a CommandBarButton for msoControlButton.
        /// </summary>
        public CommandBarControl Add(MsoControlType type)
        {
            var control = new CommandBarButton();
            _controls.Add(control);
            return control;
        }

        public IEnumerator<CommandBarControl> GetEnumerator()
        {
            return _controls.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class CommandBarControl : COMObject
    {
        public string Caption { get; set; }
        public string Tag { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class CommandBarButton : CommandBarControl
    {
        /// <summary>
        /// Outlook raises it on a click; nothing clicks the buttons here.
        /// </summary>
#pragma warning disable CS0067
        public event CommandBarButton_ClickEventHandler ClickEvent;
#pragma warning restore CS0067

        public stdole.IPictureDisp Picture { get; set; }
    }
}
