/*
 * Provides five process-wide events through which installer components signal each other: install
 * start, uninstall start, exit, progress as a double, and IsOpenOutlook. Each event pairs a
 * private delegate field with hand-written add and remove accessors, which update the field
 * lock-free by compare-and-swap. A matching Function method raises each event by invoking its
 * field directly. Handlers must be attached before the matching Function is called, because
 * raising an event that has no subscriber throws.
 */
using System;
using System.Threading;

namespace Installation
{
/// <summary>
/// 全局事件类
/// </summary>
public static class EventHandler
{
        /// <summary>
        /// Combined invocation list for InstallStartEvent; it is null until the first handler is
        /// added, and null again after the last one is removed.
        /// </summary>
        private static Action<bool> InstallStartHandlers;
        /// <summary>
        ///安装点击事件
        /// </summary>
    public static event Action<bool> InstallStartEvent
        {
            add
            {
                // Delegates are immutable, so the loop builds a new combined delegate from the
                // value it read, and CompareExchange stores it only if the field still holds that
                // value. Otherwise it returns the newer value and the loop retries from there.
                // Example: threads A and B both read null and A stores its handler first. B's
                // exchange then returns A's delegate rather than null, so B combines onto it and
                // neither subscription is lost.
                Action<bool> preHandler;
                Action<bool> inHandler = InstallStartHandlers;
                do
                {
                    preHandler = inHandler;
                    Action<bool> newHandler = (Action<bool>) Delegate.Combine(inHandler, value);
                    inHandler = Interlocked.CompareExchange(ref InstallStartHandlers, newHandler, preHandler);
                } while (inHandler != preHandler);
            }
            remove
            {
                // The same retry loop, using Delegate.Remove, which takes out the last matching
                // occurrence. Removing a handler that was never added leaves the list unchanged,
                // and removing the only handler sets the field back to null.
                Action<bool> preHandler;
                Action<bool> inHandler = InstallStartHandlers;
                do
                {
                    preHandler = inHandler;
                    Action<bool> newHandler = (Action<bool>)Delegate.Remove(inHandler, value);
                    inHandler = Interlocked.CompareExchange(ref InstallStartHandlers, newHandler, preHandler);
                } while (inHandler != preHandler);
            }
        }

        /// <summary>
        /// 是否安装
        /// </summary>
        /// <param name="IsInstallStart">布尔值</param>
        public static void InstallStartFunction(bool IsInstallStart)
        {
            // Invokes the field directly, so with no subscriber it is null and this throws
            // NullReferenceException. Handlers run synchronously on the caller's thread in
            // subscription order, and an exception from one skips the rest.
            InstallStartHandlers(IsInstallStart);
        }

        /// <summary>
        /// Backing list for UnInstallStartEvent, maintained by the same compare-and-swap accessors.
        /// </summary>
        private static Action<bool> UnInstallStartHandlers;
        /// <summary>
        ///卸载事件
        /// </summary>
        public static event Action<bool> UnInstallStartEvent
        {
            add
            {
                Action<bool> preHandler;
                Action<bool> inHandler = UnInstallStartHandlers;
                do
                {
                    preHandler = inHandler;
                    Action<bool> newHandler = (Action<bool>)Delegate.Combine(inHandler, value);
                    inHandler = Interlocked.CompareExchange(ref UnInstallStartHandlers, newHandler, preHandler);
                } while (inHandler != preHandler);
            }
            remove
            {
                Action<bool> preHandler;
                Action<bool> inHandler = UnInstallStartHandlers;
                do
                {
                    preHandler = inHandler;
                    Action<bool> newHandler = (Action<bool>)Delegate.Remove(inHandler, value);
                    inHandler = Interlocked.CompareExchange(ref UnInstallStartHandlers, newHandler, preHandler);
                } while (inHandler != preHandler);
            }
        }

        /// <summary>
        /// 是否卸载
        /// </summary>
        /// <param name="IsUnInstallStart">布尔值</param>
        public static void UnInstallStartFunction(bool IsUnInstallStart)
        {
            // Same rule as InstallStartFunction: at least one handler must be subscribed before
            // this is raised.
            UnInstallStartHandlers(IsUnInstallStart);
        }

        /// <summary>
        /// Backing list for ExitEvent; ExitFunction passes its bool to each handler unchanged.
        /// </summary>
        private static Action<bool> ExitHandlers;
        /// <summary>
        ///退出事件
        /// </summary>
        public static event Action<bool> ExitEvent
        {
            add
            {
                Action<bool> preHandler;
                Action<bool> inHandler = ExitHandlers;
                do
                {
                    preHandler = inHandler;
                    Action<bool> newHandler = (Action<bool>)Delegate.Combine(inHandler, value);
                    inHandler = Interlocked.CompareExchange(ref ExitHandlers, newHandler, preHandler);
                } while (inHandler != preHandler);
            }
            remove
            {
                Action<bool> preHandler;
                Action<bool> inHandler = ExitHandlers;
                do
                {
                    preHandler = inHandler;
                    Action<bool> newHandler = (Action<bool>)Delegate.Remove(inHandler, value);
                    inHandler = Interlocked.CompareExchange(ref ExitHandlers, newHandler, preHandler);
                } while (inHandler != preHandler);
            }
        }

        /// <summary>
        /// 是否退出
        /// </summary>
        /// <param name="IsOpen">布尔值</param>
        public static void ExitFunction(bool IsOpen)
        {
            ExitHandlers(IsOpen);
        }

        /// <summary>
        /// Backing list for ProcessEvent, the only event here that carries a double instead of a
        /// bool.
        /// </summary>
        private static Action<double> ProcessHandlers;
        /// <summary>
        ///进度事件
        /// </summary>
        public static event Action<double> ProcessEvent
        {
            add
            {
                Action<double> preHandler;
                Action<double> inHandler = ProcessHandlers;
                do
                {
                    preHandler = inHandler;
                    Action<double> newHandler = (Action<double>)Delegate.Combine(inHandler, value);
                    inHandler = Interlocked.CompareExchange(ref ProcessHandlers, newHandler, preHandler);
                } while (inHandler != preHandler);
            }
            remove
            {
                Action<double> preHandler;
                Action<double> inHandler = ProcessHandlers;
                do
                {
                    preHandler = inHandler;
                    Action<double> newHandler = (Action<double>)Delegate.Remove(inHandler, value);
                    inHandler = Interlocked.CompareExchange(ref ProcessHandlers, newHandler, preHandler);
                } while (inHandler != preHandler);
            }
        }

        /// <summary>
        /// 进度值
        /// </summary>
        /// <param name="Percentage">double类型值</param>
        public static void ProcessFunction(double Percentage)
        {
            // Passes the value on with no range check, so handlers receive whatever scale the
            // caller uses. It throws when no handler is subscribed.
            ProcessHandlers(Percentage);
        }
        /// <summary>
        /// Backing list for IsOpenOutlookEvent, using the same lock-free accessors.
        /// </summary>
        private static Action<bool> IsOpenOutlookHandlers;
        /// <summary>
        ///是否打开Outlook复选框事件
        /// </summary>
        public static event Action<bool> IsOpenOutlookEvent
        {
            add
            {
                Action<bool> preHandler;
                Action<bool> inHandler = IsOpenOutlookHandlers;
                do
                {
                    preHandler = inHandler;
                    Action<bool> newHandler = (Action<bool>)Delegate.Combine(inHandler, value);
                    inHandler = Interlocked.CompareExchange(ref IsOpenOutlookHandlers, newHandler, preHandler);
                } while (inHandler != preHandler);
            }
            remove
            {
                Action<bool> preHandler;
                Action<bool> inHandler = IsOpenOutlookHandlers;
                do
                {
                    preHandler = inHandler;
                    Action<bool> newHandler = (Action<bool>)Delegate.Remove(inHandler, value);
                    inHandler = Interlocked.CompareExchange(ref IsOpenOutlookHandlers, newHandler, preHandler);
                } while (inHandler != preHandler);
            }
        }

        /// <summary>
        /// 是否打开Outlook
        /// </summary>
        /// <param name="IsOpenOutlook">布尔值</param>
        public static void IsOpenOutlookFunction(bool IsOpenOutlook)
        {
            // Raises IsOpenOutlookEvent synchronously; like the other Function methods, it needs
            // at least one subscriber.
            IsOpenOutlookHandlers(IsOpenOutlook);
        }
}
}
