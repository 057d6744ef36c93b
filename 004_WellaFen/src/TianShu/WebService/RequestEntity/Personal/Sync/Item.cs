using System;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    /// <summary>
    /// 同步中的元数据，数据格式为 {@code Name=Value}。
    /// </summary>
    public class Item
    {
        /// <summary>
        /// 初始化 <see cref="Item"/> 类的新实例。
        /// </summary>
        public Item(string name, string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                // Empty names are rejected as well as null, so ToString always has something
                // before the "=".
                throw new ArgumentNullException("name", "Item name Cannot be empty.");
            }
            Name = name;
            Value = value;
        }

        /// <summary>
        /// 获取元数据名。
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 获取或设置元数据值。
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// 返回表示当前对象的字符串。
        /// 如果这是对象的ToSting的输出，则返回值类型相同的，相等对象。
        /// </summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            // A null Value prints as nothing, giving "name=" rather than "name=null".
            return Name + "=" + Value;
        }

        /// <summary>
        /// 执行从 <see cref="Item"/> 到 <see cref="string"/> 的隐式转换。
        /// </summary>
        /// <param name="item">源 <see cref="Item"/>, 必须为有效的类型。</param>
        /// <returns>已转换为 <see cref="string"/> 的 <see cref="Item"/> 。</returns>
        public static implicit operator string(Item item)
        {
            // Throws NullReferenceException for a null item, since ToString is called on it
            // directly.
            return item.ToString();
        }
    }
}
