/*
 * Returns a ParamType unchanged if its numeric value lies from S64E to S20D inclusive, and
 * otherwise throws an Exception showing the integer.
 */
using System;

namespace WellaFen.TianShu.VCardProtocal {
    public static class EnumValidater {
        public static ParamType Validate(this ParamType type) {
            if (type < ParamType.S64E || type > ParamType.S20D) {
                throw new Exception(string.Format("Invalid ParamType value: {0}", (int) type));
            }

            return type;

        }
    }
}
