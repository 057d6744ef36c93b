/*
 * Builds the command-bar fallback UI: one bar on the active explorer holding the login, sync, help
 * and about buttons. Each button gets a caption, an icon converted for Office and a click handler.
 * The buttons are kept in the add-in's fields.
 */
using System.Drawing;
using NetOffice.OfficeApi;
using WellaFen.CamCard.Outlook.COM.Properties;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;

namespace WellaFen.CamCard.Outlook.COM.UI
{
    public partial class Addin
    {
        /// <summary>
        /// Older Outlook versions have no ribbon: the four buttons go on a command bar of the main
        /// window.
        /// </summary>
        private void SetupGui()
        {
            var commandBar = _outlookApplication.ActiveExplorer().CommandBars.Add(CultureRes.ProductTitle);
            _logonBtn = AddButton(commandBar, CultureRes.LoginRegister, Resources.CamCardIcon, LoginBtn_ClickEvent);
            _synsBtn = AddButton(commandBar, CultureRes.Sync, Resources.ImportIcon, SyncBtn_ClickEvent);
            _helpBtn = AddButton(commandBar, CultureRes.Help, Resources.HelpIcon, HelpBtn_ClickEvent);
            _aboutBtn = AddButton(commandBar, CultureRes.About, Resources.AboutIcon, AboutBtn_ClickEvent);
            commandBar.Visible = true;
            // The refresh calls come last, once every button field has been assigned.
            RefreshCommandLogonBtnLabel();
            RefreshCommandSyncBtnEnableStatus();
        }

        private static CommandBarButton AddButton(CommandBar commandBar, string caption, Icon icon, CommandBarButton_ClickEventHandler click)
        {
            var button = (CommandBarButton)commandBar.Controls.Add(MsoControlType.msoControlButton);
            button.Caption = caption;
            button.Tag = caption;
            // Office buttons take an OLE picture rather than a GDI icon, so the icon goes through
            // PictureConverter.
            button.Picture = PictureConverter.IconToPictureDisp(icon);
            button.ClickEvent += click;
            return button;
        }
    }
}
