/*
 * Carries a message type and an optional parameter from a view model to its window; the
 * one-argument constructor leaves the parameter null.
 */
namespace WellaFen.CamCard.Outlook.COM.UI.Messages
{
    /// <summary>
    /// 通过 Messenger 发送的消息
    /// </summary>
    public class MvvmMessage
    {
        public MvvmMessage(MessageType type)
            : this(type, null)
        {
        }

        public MvvmMessage(MessageType type, object parameter)
        {
            Type = type;
            Parameter = parameter;
        }

        public MessageType Type { get; private set; }

        public object Parameter { get; private set; }
    }
}
