/*
 * Pairs a card property's label with its value, held as any object.
 */
namespace WellaFen.CamCard.Outlook.COM.Manage.Sync
{
    /// <summary>
    /// 名片属性的标签和值
    /// </summary>
    internal class PropertyHelp
    {
        public string Label { get; set; }

        public object Value { get; set; }
    }
}
