/*
 * Packs a grid position into one byte, with the row in the low two bits, the column in the next
 * two and the upper four bits set by the row-and-column constructors. Row, Column and Index decode
 * the byte, and the byte 0xFF marks an invalid square.
 */
#region Using Directives

using System;

#endregion

namespace SylaTor.Views
{
    public struct Square
    {
        #region Static Fields and Constants

        /// <summary>
        /// The row sits in bits 0 and 1 and the column in bits 2 and 3, so each holds a value from
        /// 0 to 3.
        /// </summary>
        private const byte RowMask = 0x03;
        private const byte ColumnMask = 0x0C;
        public const byte Invalid = 0xFF;

        #endregion

        #region Instance Fields

        private readonly byte _pattern;

        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Row and column are ORed in unmasked, so they must each be 0 to 3 or they spill into
        /// other bits; row 3 with column 3 gives 0xFF, which equals Invalid.
        /// </summary>
        public Square(byte row, byte column)
            : this()
        {
            _pattern |= row;
            _pattern |= (byte) (column << 2);
            _pattern |= 0xF0;
        }

        public Square(byte pattern)
            : this()
        {
            _pattern = pattern;
        }

        public Square(byte row, byte column, byte number)
            : this(row, column)
        {
            _pattern |= (byte) (number << 4);
        }

        #endregion

        #region Public Properties

        public byte Row
        {
            get
            {
                return (byte) (_pattern & RowMask);
            }
        }

        public byte Column
        {
            get
            {
                return (byte) ((_pattern & ColumnMask) >> 2);
            }
        }

        /// <summary>
        /// Row-major index on a grid three wide, so row 2, column 1 gives 7.
        /// </summary>
        public byte Index
        {
            get
            {
                return (byte) (Row * 3 + Column);
            }
        }

        /// <summary>
        /// Only the exact byte 0xFF counts as invalid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return _pattern != Invalid;
            }
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return "[" + (Row * 3 + Column) + "] " + Index;
        }

        #endregion
    }
}
