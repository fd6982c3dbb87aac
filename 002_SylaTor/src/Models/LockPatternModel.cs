/*
 * Stores an unlock pattern in two forms. Sequence keeps the dots in drawing order as 4-bit
 * nibbles, with the first dot in the lowest nibble and each nibble holding a dot index plus one,
 * so a zero nibble ends it. Pattern is a bit set with bit n set when dot n is used. Count and
 * ToArray read both forms together.
 */
using System;
using System.Linq;
using System.Text;

namespace SylaTor.Models
{
    public class LockPatternModel : ModelBase
    {
        private ulong _sequence;
        private ushort _pattern;           

        public LockPatternModel() {}

        private LockPatternModel(ulong sequence, ushort pattern)
        {
            _sequence = sequence;
            _pattern = pattern;
        }

        /// <summary>
        /// Parses the text as a decimal number into Sequence, then sets bit (nibble - 1) in Pattern
        /// for each nibble from the lowest. For example, Sequence 0x31 has nibbles 1 and 3, so
        /// Pattern becomes 0b101 = 5.
        /// </summary>
        public LockPatternModel(string sequence)
            : this(Convert.ToUInt64(sequence), 0)
        {
            for (ulong number = Sequence; number != 0; number >>= 4)
            {
                Pattern |= (ushort)(1 << (int)((number & 0xf) - 1));
            }
        }

        /// <summary>
        /// Reverses the caller's array in place, adds one to each index and parses the joined
        /// digits as hex, so the first dot lands in the lowest nibble: {"0","2"} becomes "31",
        /// which is 0x31. Each item must be 0 to 8 so it yields a single digit.
        /// </summary>
        public static ulong ConvertToUlong(string[] item)
        {
            Array.Reverse(item);
            var convertToInt = string.Join(string.Empty, item.Select(o => Convert.ToInt16(o) + 1));
            return ulong.Parse(convertToInt, System.Globalization.NumberStyles.HexNumber);
        }

        public ulong Sequence
        {
            get
            {
                return _sequence;
            }
            set
            {
                _sequence = value;
                OnPropertyChanged("Sequence");
            }
        }

        public ushort Pattern
        {
            get
            {
                return _pattern;
            }
            set
            {
                _pattern = value;
                OnPropertyChanged("Pattern");
            }
        }


        /// <summary>
        /// Counts the set bits of Pattern by summing pairs, then nibbles, then bytes; the multiply
        /// gathers the byte sums into the top byte. Pattern 5 gives 2.
        /// </summary>
        public int Count
        {
            get
            {
                int i = Pattern;
                i -= (i >> 1) & 0x55555555;
                i = (i & 0x33333333) + ((i >> 2) & 0x33333333);
                return (((i + (i >> 4) & 0xF0F0F0F) * 0x1010101) >> 24);
            }
        }

        /// <summary>
        /// Decodes Count nibbles into zero-based indices, so 0x31 with Pattern 5 gives {0, 2}. A
        /// reused dot counts once, which makes the result shorter than the number of nibbles.
        /// </summary>
        public int [] ToArray
        {
            get
            {
                int [] convert = new int[Count];
                ulong check = Sequence;
                for (int i = 0; i < Count; i++)
                {
                    convert[i] = (int) (check & 0xf) - 1;
                    check >>= 4;
                }
                return convert;
            }
        }
        
        /// <summary>
        /// Returns the raw nibble, still offset by one.
        /// </summary>
        public int this[int index]
        {
            get
            {
                return (int)((Sequence >> (index * 4)) & 0xf);
            }

            set
            {
                // Nine masks, each clearing one nibble, so index must be 0 to 8 or the lookup
                // throws IndexOutOfRangeException.
                ulong[] masks = {
                                    0xfffffffffffffff0, 
                                    0xffffffffffffff0f,
                                    0xfffffffffffff0ff,
                                    0xffffffffffff0fff,
                                    0xfffffffffff0ffff,
                                    0xffffffffff0fffff,
                                    0xfffffffff0ffffff,
                                    0xffffffff0fffffff,
                                    0xfffffff0ffffffff
                                };
                Sequence &= masks[index];
                // After clearing, XOR acts as OR, and a value above 15 spills into higher nibbles.
                // Pattern is not recomputed, so Count and ToArray still follow the old bits.
                Sequence ^= ((ulong)value << (index * 4));
                OnPropertyChanged("Sequence");
            }
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            ushort patt = Pattern;
            // Writes Pattern's bits lowest first, then Sequence as hex and a line break, and
            // reverses the whole text. Pattern 5 with Sequence 0x31 gives a line break followed by
            // "13101".
            while(patt != 0)
            {
                stringBuilder.Append(patt & 1);
                patt >>= 1;
            }
            stringBuilder.AppendLine(Sequence.ToString("x2"));
            return new string(stringBuilder.ToString().Reverse().ToArray());
        }
    }
}
