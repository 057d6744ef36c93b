/*
 * Property-name constants for vCard lines. One class holds the custom names, most prefixed X-IS-,
 * and the other holds standard names such as FN, TEL and VERSION. Each class also exposes Items, a
 * read-only sequence that lists every constant it declares, in declaration order, so code can test
 * whether a name belongs to a set by enumerating a single collection. Both classes share member
 * names such as Uid but with different values, so references need the class qualifier.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WellaFen.TianShu.VCardProtocal.TsExtensionPropertyName {
    /// <summary>
    /// 扩展参数名（以 "X-" 开头的参数名）
    /// </summary>
    public static class ExtensionProperties {
        public const string Cid = "X-IS-CID";
        public const string Pid = "X-IS-PID";
        public const string Gid = "X-IS-GID";
        /// <summary>
        /// Differs from StandardProperties.Uid ("UID"), so an unqualified Uid depends on which
        /// class the code names.
        /// </summary>
        public const string Uid = "X-IS-UID";
        public const string Gender = "X-IS-GENDER";
        public const string PyCorp = "X-IS-PY-CORP";
        public const string PyName = "X-IS-PY-NAME";
        public const string CorpSort = "X-IS-CORP-SORT";
        public const string CardPhoto = "X-IS-CARD-PHOTO";
        public const string BackPhoto = "X-IS-BACK-PHOTO";
        public const string Info = "X-IS-INFO";
        public const string Angle = "X-IS-ANGLE";
        public const string BackAngle = "X-IS-BACK-ANGLE";
        public const string CardPos = "X-IS-CARD-POS";
        public const string BackPos = "X-IS-BACK-POS";
        public const string TimeCreate = "X-IS-TIME-CREATE";
        public const string CardState = "X-IS-CARD-STATE";
        public const string Im = "X-IS-IM";
        public const string Sns = "X-IS-SNS";
        public const string CardUrl = "X-IS-CARD-URL";
        public const string CardTemplate = "X-IS-CARD-TEMPLATE";
        public const string MyCardIndex = "X-IS-MYCARD-INDEX";
        /// <summary>
        /// Event and Author do not use the X-IS- prefix, and Author has no X- at all, so
        /// recognising these names needs Items rather than a prefix test.
        /// </summary>
        public const string Event = "X-ANNIVERSARY";
        public const string Author = "AUTHOR";
        /// <summary>
        /// 云端名片库检查状态：未检测、获取台表号成功、获取台表号失败
        /// </summary>
        public const string CloudCheck = "X-IS-CLOUD-CHECK";
        /// <summary>
        /// 名片创建的来源，取值范围 0~17。
        /// </summary>
        public const string Source = "X-IS-SOURCE";
        /// <summary>
        /// 是否是使用电脑扫描的名片
        /// </summary>
        public const string ScannedFromPC = "X-IS-SCANED-FROM-PC";
        /// <summary>
        /// Editable is the last constant, and it is also the last entry in Items, which lists all
        /// 28 constants.
        /// </summary>
        public const string Editable = "X-IS-EDITABLE";

        /// <summary>
        /// The array is wrapped in a ReadOnlyCollection and exposed only as IEnumerable, so callers
        /// can neither add nor replace entries; a new constant must be added both above and here to
        /// be included.
        /// </summary>
        public static readonly IEnumerable<string> Items = new ReadOnlyCollection<string>(new[] {
            Cid, 
            Pid, 
            Gid, 
            Uid, 
            Gender, 
            PyCorp, 
            PyName, 
            CorpSort, 
            CardPhoto,
            BackPhoto, 
            Info, 
            Angle, 
            BackAngle, 
            CardPos, 
            BackPos, 
            TimeCreate, 
            CardState,
            Im, 
            Sns,
            CardUrl,
            CardTemplate,
            MyCardIndex,
            Event,
            Author,
            CloudCheck,
            Source,
            ScannedFromPC,
            Editable
        });
    }

    /// <summary>
    /// Standard properties defined in RFC 2426
    /// http://www.ietf.org/rfc/rfc2426.txt
    /// </summary>
    public static class StandardProperties {
        public const string FormattedName = "FN";
        public const string Name = "N";
        public const string NickName = "NICKNAME";
        public const string Photo = "PHOTO";
        public const string Birthday = "BDAY";
        public const string Address = "ADR";
        public const string Label = "LABEL";
        public const string Tel = "TEL";
        public const string Email = "EMAIL";
        public const string Mailer = "MAILER";
        public const string TimeZone = "TZ";
        public const string GeographicPosition = "GEO";
        public const string Title = "TITLE";
        public const string Role = "ROLE";
        public const string Logo = "LOGO";
        public const string Agent = "AGENT";
        public const string Organization = "ORG";
        public const string Note = "NOTE";
        public const string Revision = "REV";
        public const string Sound = "SOUND";
        public const string Url = "URL";
        public const string Uid = "UID";
        /// <summary>
        /// VCard.ToVcf matches this same literal "VERSION" to decide which line to write right
        /// after BEGIN.
        /// </summary>
        public const string Version = "VERSION";
        public const string Key = "KEY";

        /// <summary>
        /// Holds all 24 standard names in declaration order; as with ExtensionProperties.Items, the
        /// list must be kept in step with the constants by hand.
        /// </summary>
        public static readonly IEnumerable<string> Items = new ReadOnlyCollection<string>(new[] {
            FormattedName,
            Name,
            NickName,
            Photo,
            Birthday,
            Address,
            Label,
            Tel,
            Email,
            Mailer,
            TimeZone,
            GeographicPosition,
            Title,
            Role,
            Logo,
            Agent,
            Organization,
            Note,
            Revision,
            Sound,
            Url,
            Uid,
            Version,
            Key
        });
    }
}
