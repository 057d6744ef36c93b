/*
 * Range guards for five enums. Each is an extension method that returns its argument unchanged, so
 * a call can be used inline, as ParamValidater does inside its switch. Each one compares the
 * numeric value against a first and a last named member, both inclusive. A value outside that
 * span, such as one cast from an arbitrary int, makes it throw a plain Exception that carries the
 * integer.
 */
using System;

namespace WellaFen.TianShu.VCardProtocal.Enums {
    public static class EnumValidater {
        public static CardState Validate(this CardState state) {
            if (state < CardState.Unknown || state > CardState.Temp) {
                throw new Exception(string.Format("Invalid CardState value: {0}", (int) state));
            }
            return state;
        }
        public static CloudCheck Validate(this CloudCheck state) {
            if (state < CloudCheck.Ignore || state > CloudCheck.CheckDone) {
                throw new Exception(string.Format("Invalid CloudCheck value: {0}", (int)state));
            }
            return state;
        }
        public static ContactCreateSource Validate(this ContactCreateSource source) {
            if (source < ContactCreateSource.Unknown || source > ContactCreateSource.Scanner) {
                throw new Exception(string.Format("Invalid Source value: {0}", (int) source));
            }

            return source;
        }

        /// <summary>
        /// Encoding here is the project's enum from this namespace, not System.Text.Encoding, which
        /// is why this file only imports System.
        /// </summary>
        public static Encoding Validate(this Encoding encoding) {
            if (encoding < Encoding.SevenBit || encoding > Encoding.EightBit) {
                throw new Exception(string.Format("Invalid Encoding value: {0}", (int) encoding));
            }

            return encoding;
        }

        public static Gender Validate(this Gender gender) {
            if (gender < Gender.Male || gender > Gender.Unknown) {
                throw new Exception(string.Format("Invalid Gender value {0}", (int) gender));
            }

            return gender;
        }
    }
}
