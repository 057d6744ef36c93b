/*
 * Holds the vCard property names this code recognises as string constants. ExtensionProperties
 * holds the custom X-prefixed and other non-standard names, and StandardProperties holds the base
 * vCard names. Each class also exposes Items, a read-only list of its constants in declaration
 * order, for enumerating or testing membership. A new constant does not appear in Items unless it
 * is also added to that array.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WellaFen.TianShu.VCardProtocal.TsExtensionPropertyName
{
    public static class ExtensionProperties
    {
        public const string Cid = "X-IS-CID";
        public const string Pid = "X-IS-PID";
        public const string Gid = "X-IS-GID";
        /// <summary>
        /// This is "X-IS-UID", a different name from StandardProperties.Uid ("UID"), so taking the
        /// constant from the wrong class yields a different property.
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
        /// Unlike the rest of this class, Event and Author lack the "X-IS-" prefix, and Author has
        /// no "X-" at all.
        /// </summary>
        public const string Event = "X-ANNIVERSARY";
        public const string Author = "AUTHOR";
        public const string CloudCheck = "X-IS-CLOUD-CHECK";
        public const string Source = "X-IS-SOURCE";
        public const string ScannedFromPC = "X-IS-SCANED-FROM-PC";
        public const string Editable = "X-IS-EDITABLE";

        /// <summary>
        /// Typed as IEnumerable but backed by a ReadOnlyCollection, so even a cast to IList cannot
        /// add or remove entries; the array lists all 28 constants above.
        /// </summary>
        public static readonly IEnumerable<string> Items = new ReadOnlyCollection<string>(new[]
        {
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
    /// The 24 constants here are all repeated in Items below.
    /// </summary>
    public static class StandardProperties
    {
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
        /// VCard.ToVcf finds this with ==, an ordinal, case-sensitive match, and writes it before
        /// all other properties.
        /// </summary>
        public const string Version = "VERSION";
        public const string Key = "KEY";

        /// <summary>
        /// VCard.ToVcf sorts properties itself and does not read this list, so this order has no
        /// effect on its output.
        /// </summary>
        public static readonly IEnumerable<string> Items = new ReadOnlyCollection<string>(new[]
        {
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
