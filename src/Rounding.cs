namespace TelraDor
{
    using PelviMexDatabaseUtilities;
    using PelviMexUtilities;
    using System;
    using System.Data;

    /// <summary>
    /// A price rounding rule. Defaults are a step of 0.25 and an offset of 0.00. The result is
    /// always rounded to 2 decimal places.
    /// </summary>
    public sealed class Rounding
    {
        private decimal roundTo = new decimal(25, 0, 0, false, 2);
        private decimal offset = new decimal(0, 0, 0, false, 2);
        private T_ROUNDING roundingKind;
        private T_ROUNDING_DIRECTION direction;
        private T_OFFSET_KIND offsetKind;
        private int id;

        public Rounding()
        {
        }

        public bool AddToRow(DataRow Row)
        {
            Row[A.b.av(6998)] = (int) this.roundingKind;
            Row[A.b.av(7015)] = (int) this.direction;
            Row[A.b.av(7034)] = this.roundTo;
            Row[A.b.av(7039)] = this.offset;
            Row[A.b.av(7052)] = this.offsetKind;
            return true;
        }

        public decimal ApplyRounding(decimal Value)
        {
            decimal num;
            switch (this.roundingKind)
            {
                case T_ROUNDING.NO_ROUNDING:
                    num = Value;
                    break;

                case T_ROUNDING.ROUND_UP_TO_NEAREST_1_0:
                    num = Math.Ceiling(Value);
                    break;

                case T_ROUNDING.ROUND_UP_TO_NEAREST_1_0_MINUS_0_01:
                    // 4.20 gives 5 - 0.01 = 4.99. A whole value such as 4.00 gives 3.99.
                    num = Math.Ceiling(Value) - new decimal(1, 0, 0, false, 2);
                    break;

                case T_ROUNDING.ROUND_DOWN_TO_NEAREST_1_0:
                    num = Math.Floor(Value);
                    break;

                case T_ROUNDING.ROUND_DOWN_TO_NEAREST_1_0_MINUS_0_01:
                    // 4.20 gives 4 - 0.01 = 3.99.
                    num = Math.Floor(Value) - new decimal(1, 0, 0, false, 2);
                    break;

                // A step of 0 leaves the value unrounded. Example: 3.10 with step 0.25 gives
                // bounds 3.00 and 3.25. Rounding up then subtracting an offset of 0.01 gives 3.24.
                case T_ROUNDING.USER_DEFINED:
                    if (this.roundTo != new decimal(0, 0, 0, false, 1))
                    {
                        decimal num2;
                        decimal num3;
                        decimal num5;
                        GetBounds(Value, this.roundTo, out num2, out num3);
                        // A value already on a bound is kept, and only the offset applies.
                        if ((Value != num2) && (Value != num3))
                        {
                            if (this.direction == T_ROUNDING_DIRECTION.UP_TO_NEAREST)
                            {
                                num5 = num3;
                            }
                            else
                            {
                                num5 = num2;
                            }
                        }
                        else
                        {
                            num5 = Value;
                        }
                        if (this.offsetKind == T_OFFSET_KIND.MINUS)
                        {
                            num5 -= this.offset;
                        }
                        else
                        {
                            num5 += this.offset;
                        }
                        // The adjusted value is used only when it is above 0. Otherwise the input
                        // passes through unchanged, apart from the 2dp rounding.
                        if (num5 > new decimal(0, 0, 0, false, 1))
                        {
                            Value = num5;
                        }
                    }
                    num = Value;
                    break;

                default:
                    num = Value;
                    break;
            }
            return NumericConversions.RoundTo2DPs(num);
        }

        public bool GetFromRow(DataRow Row)
        {
            this.ID = DataGetterSetters.GetInt32(A.b.av(59), Row);
            int num = DataGetterSetters.GetInt32(A.b.av(6998), Row, 0);
            // Stored kinds outside 0 to 5 load as NO_ROUNDING.
            if ((num >= 0) && (num <= 5))
            {
                this.roundingKind = (T_ROUNDING) num;
            }
            else
            {
                this.roundingKind = T_ROUNDING.NO_ROUNDING;
            }
            num = DataGetterSetters.GetInt32(A.b.av(7015), Row, 0);
            // Only the DOWN value maps to DOWN, and anything else loads as UP. Offset kind below
            // follows the same rule with MINUS.
            if (num == (int) T_ROUNDING_DIRECTION.DOWN_TO_NEAREST)
            {
                this.direction = T_ROUNDING_DIRECTION.DOWN_TO_NEAREST;
            }
            else
            {
                this.direction = T_ROUNDING_DIRECTION.UP_TO_NEAREST;
            }
            this.roundTo = DataGetterSetters.GetDecimal(A.b.av(7034), Row);
            this.offset = DataGetterSetters.GetDecimal(A.b.av(7039), Row);
            num = DataGetterSetters.GetInt32(A.b.av(7052), Row, 0);
            if (num == (int) T_OFFSET_KIND.MINUS)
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
        /// Gives the multiples of step on either side of value. At or below one step, both bounds
        /// equal step, so 0.10 with step 0.25 becomes 0.25 in either direction.
        /// </summary>
        private static void GetBounds(decimal value, decimal step, out decimal lower, out decimal upper)
        {
            if (value <= step)
            {
                lower = step;
                upper = step;
            }
            else if (step <= new decimal(0, 0, 0, false, 1))
            {
                lower = value;
                upper = value;
            }
            else
            {
                try
                {
                    decimal d = value / step;
                    d = Math.Floor(d);
                    lower = d * step;
                    // The upper bound is one full step above the lower, so a value already on a
                    // multiple gets lower equal to value.
                    upper = (d + new decimal(10, 0, 0, false, 1)) * step;
                }
                catch (Exception)
                {
                    // If the division overflows, both bounds equal value, which makes
                    // ApplyRounding keep it.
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
