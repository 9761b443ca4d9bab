/*
 * Holds one rounding rule and applies it with ApplyRounding. The fixed kinds round to whole units,
 * optionally then subtracting 0.01. USER_DEFINED snaps the value to a multiple of To found by
 * GetBounds, in the chosen Direction, then adds or subtracts Offset. Every result passes through
 * NumericConversions.RoundTo2DPs. AddToRow stores the settings in a DataRow, and GetFromRow reads
 * them back, replacing out-of-range codes with defaults.
 */
namespace TelraDor
{
    using PelviMexDatabaseUtilities;
    using PelviMexUtilities;
    using System;
    using System.Data;

    public sealed class Rounding
    {
        private decimal roundTo = 0.25M;
        private decimal offset = 0.00M;
        /// <summary>
        /// The three enum fields start at value 0, which is NO_ROUNDING, UP_TO_NEAREST and PLUS.
        /// </summary>
        private T_ROUNDING roundingKind;
        private T_ROUNDING_DIRECTION direction;
        private T_OFFSET_KIND offsetKind;
        private int id;

        public Rounding()
        {
        }

        public bool AddToRow(DataRow Row)
        {
            // Kind and direction are written as ints, which GetFromRow reads back with range
            // checks.
            Row[A.b.av(6998)] = (int) this.roundingKind;
            Row[A.b.av(7015)] = (int) this.direction;
            Row[A.b.av(7034)] = this.roundTo;
            Row[A.b.av(7039)] = this.offset;
            Row[A.b.av(7052)] = this.offsetKind;
            return true;
        }

        public decimal ApplyRounding(decimal Value)
        {
            decimal result;
            switch (this.roundingKind)
            {
                case T_ROUNDING.NO_ROUNDING:
                    result = Value;
                    break;

                case T_ROUNDING.ROUND_UP_TO_NEAREST_1_0:
                    result = Math.Ceiling(Value);
                    break;

                case T_ROUNDING.ROUND_UP_TO_NEAREST_1_0_MINUS_0_01:
                    // For example, 12.30 gives 13 - 0.01 = 12.99, and a whole value such as 12.00
                    // gives 11.99.
                    result = Math.Ceiling(Value) - 0.01M;
                    break;

                case T_ROUNDING.ROUND_DOWN_TO_NEAREST_1_0:
                    result = Math.Floor(Value);
                    break;

                case T_ROUNDING.ROUND_DOWN_TO_NEAREST_1_0_MINUS_0_01:
                    // For example, 12.30 gives 12 - 0.01 = 11.99.
                    result = Math.Floor(Value) - 0.01M;
                    break;

                case T_ROUNDING.USER_DEFINED:
                    // A To of zero leaves the value unchanged apart from the final two-place
                    // rounding.
                    if (this.roundTo != 0.0M)
                    {
                        decimal lower;
                        decimal upper;
                        decimal adjusted;
                        GetBounds(Value, this.roundTo, out lower, out upper);
                        // A value already on a bound is kept. With To 0.25, rounding up and a
                        // minus offset of 0.01, the value 1.10 lies between 1.00 and 1.25, so it
                        // becomes 1.25 and then 1.24.
                        if ((Value != lower) && (Value != upper))
                        {
                            if (this.direction == T_ROUNDING_DIRECTION.UP_TO_NEAREST)
                            {
                                adjusted = upper;
                            }
                            else
                            {
                                adjusted = lower;
                            }
                        }
                        else
                        {
                            adjusted = Value;
                        }
                        if (this.offsetKind == T_OFFSET_KIND.MINUS)
                        {
                            adjusted -= this.offset;
                        }
                        else
                        {
                            adjusted += this.offset;
                        }
                        // If the offset would take the result to zero or below, the unrounded
                        // Value is kept instead.
                        if (adjusted > 0.0M)
                        {
                            Value = adjusted;
                        }
                    }
                    result = Value;
                    break;

                default:
                    result = Value;
                    break;
            }
            return NumericConversions.RoundTo2DPs(result);
        }

        public bool GetFromRow(DataRow Row)
        {
            this.ID = DataGetterSetters.GetInt32(A.b.av(59), Row);
            int stored = DataGetterSetters.GetInt32(A.b.av(6998), Row, 0);
            // Stored kinds outside 0 to 5, the range of T_ROUNDING, fall back to NO_ROUNDING.
            // Below, any direction other than DOWN_TO_NEAREST and any offset kind other than MINUS
            // become the value-0 member.
            if ((stored >= 0) && (stored <= 5))
            {
                this.roundingKind = (T_ROUNDING) stored;
            }
            else
            {
                this.roundingKind = T_ROUNDING.NO_ROUNDING;
            }
            stored = DataGetterSetters.GetInt32(A.b.av(7015), Row, 0);
            if (stored == (int) T_ROUNDING_DIRECTION.DOWN_TO_NEAREST)
            {
                this.direction = T_ROUNDING_DIRECTION.DOWN_TO_NEAREST;
            }
            else
            {
                this.direction = T_ROUNDING_DIRECTION.UP_TO_NEAREST;
            }
            this.roundTo = DataGetterSetters.GetDecimal(A.b.av(7034), Row);
            this.offset = DataGetterSetters.GetDecimal(A.b.av(7039), Row);
            stored = DataGetterSetters.GetInt32(A.b.av(7052), Row, 0);
            if (stored == (int) T_OFFSET_KIND.MINUS)
            {
                this.offsetKind = T_OFFSET_KIND.MINUS;
            }
            else
            {
                this.offsetKind = T_OFFSET_KIND.PLUS;
            }
            return true;
        }

        /// <summary>
        /// Finds the multiples of step just below and above value. A value at or below step,
        /// including zero and negatives, gets step for both bounds, so ApplyRounding lifts it to
        /// step; step 0.25 and value 0.10 give 0.25. A step of zero or less with a larger value
        /// gives value for both. Otherwise d = floor(value / step), so value 1.10 with step 0.25
        /// gives d 4 and bounds 1.00 and 1.25.
        /// </summary>
        private static void GetBounds(decimal value, decimal step, out decimal lower, out decimal upper)
        {
            if (value <= step)
            {
                lower = step;
                upper = step;
            }
            else if (step <= 0.0M)
            {
                lower = value;
                upper = value;
            }
            else
            {
                // An arithmetic exception such as decimal overflow sets both bounds to value, so
                // ApplyRounding keeps the value.
                try
                {
                    decimal d = value / step;
                    d = Math.Floor(d);
                    lower = d * step;
                    upper = (d + 1.0M) * step;
                }
                catch (Exception)
                {
                    lower = value;
                    upper = value;
                }
            }
        }

        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public decimal Offset
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }

        public T_OFFSET_KIND OffsetKind
        {
            get
            {
                return this.offsetKind;
            }
            set
            {
                this.offsetKind = value;
            }
        }

        public T_ROUNDING_DIRECTION Direction
        {
            get
            {
                return this.direction;
            }
            set
            {
                this.direction = value;
            }
        }

        public T_ROUNDING RoundingKind
        {
            get
            {
                return this.roundingKind;
            }
            set
            {
                this.roundingKind = value;
            }
        }

        public decimal To
        {
            get
            {
                return this.roundTo;
            }
            set
            {
                this.roundTo = value;
            }
        }

        public enum T_OFFSET_KIND
        {
            MINUS = 1,
            PLUS = 0
        }

        public enum T_ROUNDING
        {
            NO_ROUNDING = 0,
            ROUND_DOWN_TO_NEAREST_1_0 = 3,
            ROUND_DOWN_TO_NEAREST_1_0_MINUS_0_01 = 4,
            ROUND_UP_TO_NEAREST_1_0 = 1,
            ROUND_UP_TO_NEAREST_1_0_MINUS_0_01 = 2,
            USER_DEFINED = 5
        }

        public enum T_ROUNDING_DIRECTION
        {
            DOWN_TO_NEAREST = 1,
            UP_TO_NEAREST = 0
        }
    }
}
