/*
 * Extension method that returns a SyncOperation unchanged when its numeric value lies between None
 * and Modify inclusive, and throws otherwise.
 */
using System;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    /// <summary>
    /// 枚举数据合法性验证器。
    /// </summary>
    public static class EnumValidater
    {
        /// <summary>
        /// 使用指定的枚举验证器验证提供的值是否是有效的枚举值。
        /// 若验证通过，则返回原始值；否则抛出异常。
        /// </summary>
        public static SyncOperation Validate(this SyncOperation operation)
        {
            // The check compares underlying numbers, so any integer cast to SyncOperation passes
            // if it falls inside that range.
            if (operation < SyncOperation.None || operation > SyncOperation.Modify)
            {
                throw new Exception(string.Format("Invalid SyncOperation value: {0}", (int)operation));
            }
            return operation;
        }
    }
}
