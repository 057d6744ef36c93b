using System;

namespace WellaFen.TianShu.VCardProtocal.Enums
{
    #region .22 Image

    /// <summary>
    /// The enumeration holds the image format constants.
    /// </summary>
    public enum ImageFormat
    {
        /// <summary>
        /// The image is stored in GIF Image File Format.
        /// </summary>
        GIF = 0,

        /// <summary>
        /// The image is stored in CGM Field Image Format.
        /// </summary>
        CGM = 1,

        /// <summary>
        /// The image is stored in WMF Image File Format.
        /// </summary>
        WMF = 2,

        /// <summary>
        /// The image is stored in Bitmap Format.
        /// </summary>
        BMP = 3,

        /// <summary>
        /// The image is stored in Metaformat Image Format.
        /// </summary>
        MET = 4,

        /// <summary>
        /// The image is stored in PM Image Format.
        /// </summary>
        PMB = 5,

        /// <summary>
        /// The image is stored in [MS-Windows DIB] format.
        /// </summary>
        DIB = 6,

        /// <summary>
        /// The image is stored in Quick Draw Format (Macintosh PICT Format).
        /// </summary>
        PICT = 7,

        /// <summary>
        /// The image is stored in Tagged Image File Format (TIFF).
        /// </summary>
        TIFF = 8,

        /// <summary>
        /// The image is stored in Encapsulated PostScript (PS) Format.
        /// </summary>
        PS = 9,

        /// <summary>
        /// The image is stored in Portable Document Format (PDF).
        /// </summary>
        PDF = 10,

        /// <summary>
        /// The image is stored in JPEG.
        /// </summary>
        JPEG = 11,

        /// <summary>
        /// The image is stored in an undefined MPEG format.
        /// </summary>
        MPEG = 12,

        /// <summary>
        /// The image is stored in MPEG-2 format.
        /// </summary>
        MPEG2 = 13,

        /// <summary>
        /// The image is stored in an undefined AVI format.
        /// </summary>
        AVI = 14,

        /// <summary>
        /// The image is stored in an undefined QuickTime format.
        /// </summary>
        QTIME = 15,

        /// <summary>
        /// The image is stored in Portable Network Graphics (PNG) format.
        /// Note: Portable Network Graphics (PNG) Specification (Second Edition)
        /// contains a Media Type Registration for image/png.
        /// </summary>
        PNG = 16,//http://www.w3.org/TR/PNG/
    }

    #endregion .22 Image

    #region .32 Telephone

    /// <summary>
    /// Telephone type.<br />
    /// De facto attributes used with Telephone includes values:<br />
    /// "PREF" = Preferred number<br />
    /// "WORK" = Telephone associated with a place of work<br />
    /// "HOME" = Telephone associated with a place of residence<br />
    /// "VOICE" = Voice telephone number<br />
    /// "FAX" = Facsimile Telephone Number<br />
    /// "MSG" = Mobile Telephone with Text Messaging Capabilities<br />
    /// "CELL" = Cellular or mobile Telephone<br />
    /// "PAGER" = Telephone supporting roaming or paging<br />
    /// "BBS" = Bulletin board electronic system and/or information service<br />
    /// "MODEM" = MODEM connected Telephone number<br />
    /// "CAR" = Car-phone connected Telephone number<br />
    /// "ISDN" = ISDN service Telephone number<br />
    /// "VIDEO" = Video conferencing telephone number<br />
    /// </summary>
    public enum TelephoneType
    {
        /// <summary>
        /// If it matches the language's bias for the indication of a preferred number (E.g. US English).
        /// </summary>
        PREF = 0,
        /// <summary>
        /// The numbers are fixed and line up with the attribute names in the list above;
        /// renumbering changes their stored meaning.
        /// </summary>
        WORK = 1,
        HOME = 2,
        VOICE = 3,
        FAX = 4,
        MSG = 5,
        CELL = 6,
        PAGER = 7,
        BBS = 8,
        MODEM = 9,
        CAR = 10,
        ISDN = 11,
        VIDEO = 12,
    }

    #endregion .32 Telephone

    /// <summary>
    /// The enum defines whether a object has been sent to Cloud Server for Check.
    /// </summary>
    public enum CloudCheck
    {
        /// <summary>
        /// We should ignore this object and do not send check to Server
        /// This is useful when batch operation on objects.
        /// </summary>
        Ignore = 0,
        /// <summary>
        /// Has not been sent to Cloud Server for Check
        /// </summary>
        NeedsCheck = 0x1,
        /// <summary>
        /// Has been checked with Cloud Server
        /// </summary>
        CheckDone = 0x2,
    }

    #region .42 Card Creation Sources

    /// <summary>
    /// 名片创建来源枚举。
    /// </summary>
    public enum Source
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// 手动输入
        /// </summary>
        ManuallyInput = 1,

        /// <summary>
        /// 单图导入
        /// </summary>
        ImportedPicSingle = 2,

        /// <summary>
        /// 现场单拍
        /// </summary>
        ShotSingle = 3,

        /// <summary>
        /// 邮件签名
        /// </summary>
        Signature = 4,

        /// <summary>
        /// 扫描二维码
        /// </summary>
        QrCode = 5,

        /// <summary>
        /// 导入系统通讯录
        /// </summary>
        SystemContact = 6,

        /// <summary>
        /// 名片引荐
        /// </summary>
        Introduction = 7,

        /// <summary>
        /// 现场多拍
        /// </summary>
        ShotBatch = 8,

        /// <summary>
        /// 多图导入
        /// </summary>
        ImportedPicBatch = 9,

        /// <summary>
        /// 扫描Email系列导入
        /// </summary>
        CardLink = 10,

        /// <summary>
        /// 导入联系地址簿
        /// </summary>
        EmailAddrBook = 11,

        /// <summary>
        /// 导入vCard联系人
        /// </summary>
        VCard = 12,

        /// <summary>
        /// 导入CSV格式
        /// </summary>
        Csv = 13,

        /// <summary>
        /// 位置交换
        /// </summary>
        LbsExchange = 14,

        /// <summary>
        /// 临时码交换
        /// </summary>
        TempCodeExchange = 15,

        /// <summary>
        /// NFC交换
        /// </summary>
        Nfc = 16,
        /// <summary>
        /// Shares its number with ContactCreateSource.Scanner; the two enums use the same
        /// numbering, so new values must be added to both.
        /// </summary>
        Scanner = 17
    }

    /// <summary>
    /// 名片创建来源枚举。
    /// </summary>
    public enum ContactCreateSource
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// 手动输入
        /// </summary>
        ManuallyInput = 1,

        /// <summary>
        /// 单图导入
        /// </summary>
        ImportedPicSingle = 2,

        /// <summary>
        /// 现场单拍
        /// </summary>
        ShotSingle = 3,

        /// <summary>
        /// 邮件签名
        /// </summary>
        Signature = 4,

        /// <summary>
        /// 扫描二维码
        /// </summary>
        QrCode = 5,

        /// <summary>
        /// 导入系统通讯录
        /// </summary>
        SystemContact = 6,

        /// <summary>
        /// 名片引荐
        /// </summary>
        Introduction = 7,

        /// <summary>
        /// 现场多拍
        /// </summary>
        ShotBatch = 8,

        /// <summary>
        /// 多图导入
        /// </summary>
        ImportedPicBatch = 9,

        /// <summary>
        /// 扫描Email系列导入
        /// </summary>
        CardLink = 10,

        /// <summary>
        /// 导入联系地址簿
        /// </summary>
        EmailAddrBook = 11,

        /// <summary>
        /// 导入vCard联系人
        /// </summary>
        VCard = 12,

        /// <summary>
        /// 导入CSV格式
        /// </summary>
        Csv = 13,

        /// <summary>
        /// 位置交换
        /// </summary>
        LbsExchange = 14,

        /// <summary>
        /// 临时码交换
        /// </summary>
        TempCodeExchange = 15,

        /// <summary>
        /// NFC交换
        /// </summary>
        Nfc = 16,
        /// <summary>
        /// Must stay in step with Source, which uses the same values 0 to 17.
        /// </summary>
        Scanner = 17
    }

    #endregion .42 Card Creation Sources

    #region .44 Card States

    /// <summary>
    /// This defines whether a Contact has been recognized by CBCR server.
    /// </summary>
    public enum CardState
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// 原始（资料卡）
        /// </summary>
        NotRecognized = 1,

        /// <summary>
        /// 待发布（资料卡识别失败）
        /// </summary>
        RecognizedButFailed = 2,

        /// <summary>
        /// 待修改（资料卡识别成功，但未审核）
        /// </summary>
        RecognizedButNotVerified = 3,

        /// <summary>
        /// 已发布（资料卡识别成功，审核成功）
        /// </summary>
        RecognizedAndVerified = 4,

        /// <summary>
        /// 暂存（资料卡暂未处理）
        /// </summary>
        Temp = 5
    }

    #endregion .44 Card States

    #region .26 - .28, .30 - .36

    /// <summary>
    /// LAN性别枚举。
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// LAN性别枚举。
        /// </summary>
        Male = 0,

        /// <summary>
        /// LAN性别枚举。
        /// </summary>
        Female = 1,

        /// <summary>
        /// LAN性别枚举。
        /// </summary>
        Unknown = 2
    }

    #endregion .26 - .28, .30 - .36

    #region .38

    /// <summary>
    /// The enumeration holds AddressType constant for VCARD 3.0
    /// </summary>
    public enum DeliveryType
    {
        /// <summary>
        /// Used if is a delivery or postal address
        /// </summary>
        DOM = 0,

        /// <summary>
        /// Used if is an international address
        /// </summary>
        INTL = 1,

        /// <summary>
        /// Used if is a postal address.
        /// </summary>
        POSTAL = 2,

        /// <summary>
        /// Used if is a parcel delivery address.
        /// </summary>
        PARCEL = 3,

        /// <summary>
        /// Used if it is a delivery address of type "home"
        /// </summary>
        HOME = 4,

        /// <summary>
        /// Used if it is a delivery address of type "work"
        /// </summary>
        WORK = 5,
    }

    #endregion .38

    /// <summary>
    /// Sound format (audio codec).
    /// </summary>
    public enum AudioFormat
    {
        /// <summary>
        /// The sound is stored in WAVE format.
        /// </summary>
        WAVE = 0,

        /// <summary>
        /// The sound is stored in RIFF PCM format.
        /// A sound value type MUST specify the MIME type to be "audio/x-pcm" and the encoding to be "base64".
        /// </summary>
        PCM = 1,

        /// <summary>
        /// The sound is stored in AIFF format
        /// </summary>
        AIFF = 2,
    }

    /// <summary>
    /// The enumeration holds the format of the key
    /// </summary>
    public enum KeyType
    {
        /// <summary>
        /// Key is of X.509 format
        /// </summary>
        X509 = 0,

        /// <summary>
        /// Key is of PGP format
        /// </summary>
        PGP = 1,
    }

    #region .49

    /// <summary>
    /// 名片编码方式。
    /// </summary>
    public enum Encoding
    {
        /// <summary>
        /// 名片编码方式。
        /// </summary>
        SevenBit = 0,

        /// <summary>
        /// 名片编码方式。
        /// </summary>
        Base64 = 1,

        /// <summary>
        /// 名片编码方式。
        /// </summary>
        QuotedPrintable = 2,

        /// <summary>
        /// 名片编码方式。
        /// </summary>
        EightBit = 3,
    }

    #endregion .49
}
