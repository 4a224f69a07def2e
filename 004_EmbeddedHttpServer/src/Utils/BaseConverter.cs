/*
 * Converts unsigned 32-bit integers to and from text in a base defined by a digit alphabet, with
 * an optional prefix. The constructor builds a digit-to-value map and a table of powers of the
 * radix. Decode uses these to sum digit values from right to left.
 */
using System;
using System.Collections.Generic;

namespace EmbeddedHttpServer.Utils
{
    public class BaseConverter
    {
        private readonly Dictionary<char, int> _RevertDigits = new Dictionary<char, int>();
        private readonly string _Digits;
        private readonly string _Zero;
        private readonly int _Radix;
        private readonly string _Prefix;
        private readonly uint[] _Pows;

        public BaseConverter(string digits = "0123456789abcdefghijklmnopqrstuvwxyz", string prefix = null)
        {
            _Digits = digits;
            _Radix = _Digits.Length;
            _Prefix = prefix;

            if (_Prefix != null)
            {
                _Zero = _Prefix + Convert.ToString(_Digits[0]);
            }
            else
            {
                _Zero = Convert.ToString(_Digits[0]);
            }

            int c = 0;
            foreach (char k in _Digits) _RevertDigits.Add(k, c++);

            // Sized by the encoded length of uint.MaxValue, which includes the prefix when one is
            // set; with the default 36 digits and no prefix, that length is 7.
            _Pows = new uint[Encode(uint.MaxValue).Length];
            for (c = 0; c < _Pows.Length; c++) _Pows[c] = (uint)Math.Pow(_Radix, c);
        }

        public string Encode(uint valueToEncode)
        {
            if (valueToEncode == 0) return _Zero;

            // Digits are written backwards from the end of a 32-slot buffer, which is enough for
            // base 2. In base 36, 71 gives 'z' (71 % 36 = 35) and then '1', so the result is "1z".
            int charPos = 31;
            long locValueToEncode = valueToEncode;
            char[] buffer = new char[32];
            while (locValueToEncode != 0)
            {
                int digit = (int)(locValueToEncode % _Radix);
                buffer[charPos--] = _Digits[digit];
                locValueToEncode /= _Radix;
            }

            if (_Prefix != null)
            {
                return _Prefix + new string(buffer, charPos + 1, 32 - charPos - 1);
            }

            return new string(buffer, charPos + 1, 32 - charPos - 1);
        }

        public uint Decode(string decodedString)
        {
            uint val = 0;
            int numOfDigits = 0; try
            {
                lock (_RevertDigits)
                {
                    int minI = 0;
                    if (_Prefix != null)
                    {
                        minI = _Prefix.Length;
                    }

                    // The prefix characters are skipped without being checked; for "1z", 35 × 1 +
                    // 1 × 36 = 71.
                    for (int cpt = decodedString.Length - 1; cpt >= minI; cpt--)
                        val += (uint)(_RevertDigits[decodedString[cpt]] * _Pows[numOfDigits++]);
                }
            }
            catch (KeyNotFoundException)
            {
                // A character outside the alphabet is reported as ArgumentException.
                throw new ArgumentException();
            }

            return val;
        }
    }
}
