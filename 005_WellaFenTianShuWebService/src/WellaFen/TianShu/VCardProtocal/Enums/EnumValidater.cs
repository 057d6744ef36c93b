/*
 * Guards enum values that may have been cast from arbitrary integers. Each overload compares the
 * value against its enum's lowest and highest bounds and returns it unchanged, so a call can be
 * chained, as in state.Validate(). The check is numeric, so any underlying value between the
 * bounds passes even when no member is named for it. A value outside the bounds throws a plain
 * System.Exception whose message carries the integer.
 */
using System;

namespace WellaFen.TianShu.VCardProtocal.Enums
{
    public static class EnumValidater
    {
        public static CardState Validate(this CardState state)
        {
            if (state < CardState.Unknown || state > CardState.Temp)
            {
                throw new Exception(String.Format("Invalid CardState value: {0}", (int) state));
            }
            return state;
        }

        public static CloudCheck Validate(this CloudCheck state)
        {
            if (state < CloudCheck.Ignore || state > CloudCheck.CheckDone)
            {
                throw new Exception(String.Format("Invalid CloudCheck value: {0}", (int) state));
            }
            return state;
        }

        public static ContactCreateSource Validate(this ContactCreateSource source)
        {
            if (source < ContactCreateSource.Unknown || source > ContactCreateSource.Scanner)
            {
                throw new Exception(String.Format("Invalid Source value: {0}", (int) source));
            }
            return source;
        }

        public static Encoding Validate(this Encoding encoding)
        {
            if (encoding < Encoding.SevenBit || encoding > Encoding.EightBit)
            {
                throw new Exception(String.Format("Invalid Encoding value: {0}", (int) encoding));
            }
            return encoding;
        }

        public static Gender Validate(this Gender gender)
        {
            // Unknown is the upper bound here, so a Gender member added with a higher value would
            // be rejected.
            if (gender < Gender.Male || gender > Gender.Unknown)
            {
                throw new Exception(String.Format("Invalid Gender value {0}", (int) gender));
            }
            return gender;
        }
    }
}
