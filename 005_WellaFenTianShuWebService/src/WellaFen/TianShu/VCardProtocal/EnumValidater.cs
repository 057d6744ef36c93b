using System;
using WellaFen.TianShu.VCardProtocal.Enums;

namespace WellaFen.TianShu.VCardProtocal
{
    public static class EnumValidater
    {
        /// <summary>
        /// Only values from S64E to PhoneNumbers inclusive pass. ParamValidater calls this before its
        /// switch.
        /// </summary>
        public static ParamType Validate(this ParamType type)
        {
            if (type < ParamType.S64E || type > ParamType.PhoneNumbers)
            {
                throw new Exception(String.Format("Invalid ParamType value: {0}", (int) type));
            }
            return type;
        }
    }
}
