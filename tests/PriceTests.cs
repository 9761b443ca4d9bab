/*
 * Tests price bands, rounding rules and discounts. Price bands are stored per user: they are
 * written through CDataAccess, read back after the company file is reopened, and filtered by the
 * invoicing options' user name. Rounding rules are checked one kind at a time, and then through a
 * round trip via a detached DataRow. Discounts are checked for capping, amount calculation,
 * equality, XML round trip and sort order. One discount test formats text under a fixed culture
 * and restores the thread's culture afterwards.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using PelviMexUtilities;
using TelraDor;
using Xunit;

namespace TelraDor.Tests
{
    public class PriceTests
    {
        /// <summary>
        /// Builds a band stamped with the user name the file's invoicing options report, so the
        /// band counts as the current user's when bands are read back.
        /// </summary>
        static PriceBand Band(CDataAccess Access, string Name)
        {
            PriceBand Result = new PriceBand();
            Result.Name = Name;
            Result.UserName = Access.PelviMexInvoicingOptions.UserName;
            return Result;
        }

        [Fact]
        public void J16_PriceBandsAreSavedAndComeBackForTheSameUserAfterReopen()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                // Writes a row with UserName "Ann" into table "a", then reopens the file, so every
                // band made with Band below belongs to Ann.
                ProductTests.AddRow(Access, "a", "UserName", "Ann");
                Access.Dispose();
                Access = CDataAccess.CreateDBAccessObject(Folder.Path, "Company.db5", true);
                Assert.Equal("Ann", Access.PelviMexInvoicingOptions.UserName);

                PriceBands Bands = Access.PriceBands;
                Assert.Empty(Bands.Bands);
                // Each call asks for a new name before adding, so the two bands become "Price band
                // 1" and then "Price band 2".
                Bands.AddPriceBand(Band(Access, Bands.NewPriceBandName));
                Bands.AddPriceBand(Band(Access, Bands.NewPriceBandName));
                PriceBand Trade = Band(Access, "Trade");
                Bands.AddPriceBand(Trade);
                // This band is saved straight through CDataAccess under another user; after
                // reopening, Ann's list must not show it.
                PriceBand OtherUsers = new PriceBand { Name = "Retail", UserName = "Bob" };
                Access.SavePriceBand(OtherUsers);
                Access.Dispose();

                Access = CDataAccess.CreateDBAccessObject(Folder.Path, "Company.db5", true);
                Bands = Access.PriceBands;
                // Only Ann's three bands come back, in the order they were added.
                Assert.Equal(new[] { "Price band 1", "Price band 2", "Trade" }, Bands.Bands.Select(B => B.Name).ToArray());
                Assert.Equal("Trade", Bands.BandWithID(Trade.GetID()).Name);
                // Bob's band has an ID in the file, but the lookup through Ann's list finds
                // nothing for it.
                Assert.Null(Bands.BandWithID(OtherUsers.GetID()));

                Bands.DeletePriceBand(Bands.Bands[0]);
                Assert.Equal(2, Bands.Bands.Count);
                Access.Dispose();

                Access = CDataAccess.CreateDBAccessObject(Folder.Path, "Company.db5", true);
                // GetPriceBands reads the file again, so this proves that the delete of "Price
                // band 1" was stored, not just removed from memory.
                Assert.Equal(new[] { "Price band 2", "Trade" }, Access.GetPriceBands().Select(B => B.Name).ToArray());
                Access.Dispose();
            }
        }

        [Fact]
        public void J16_NewPriceBandNameTakesTheFirstFreeNumber()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                PriceBands Bands = Access.PriceBands;
                // Numbers 3 and 1 are taken by exact name. The lower-case "price band 2" does not
                // hold number 2, because the expected result is "Price band 2", the lowest number
                // not matched exactly.
                Bands.AddPriceBand(Band(Access, "Price band 3"));
                Bands.AddPriceBand(Band(Access, "price band 2"));
                Bands.AddPriceBand(Band(Access, "Price band 1"));
                Assert.Equal("Price band 2", Bands.NewPriceBandName);
                Access.Dispose();
            }
        }

        /// <summary>
        /// Builds a rule whose defaults are a step of 0.25, rounding up and no offset. A test only
        /// passes the arguments it needs to change.
        /// </summary>
        static Rounding Rule(Rounding.T_ROUNDING Kind, decimal Step = 0.25m, Rounding.T_ROUNDING_DIRECTION Direction = Rounding.T_ROUNDING_DIRECTION.UP_TO_NEAREST,
            decimal Offset = 0m, Rounding.T_OFFSET_KIND OffsetKind = Rounding.T_OFFSET_KIND.PLUS)
        {
            return new Rounding { RoundingKind = Kind, To = Step, Direction = Direction, Offset = Offset, OffsetKind = OffsetKind };
        }

        [Fact]
        public void J26_ApplyRoundingForEachKind()
        {
            // The fixed kinds ignore the step. From 4.20, rounding up gives 5 and rounding down
            // gives 4, and the "minus 0.01" kinds take a cent off that: 4.99 and 3.99.
            Assert.Equal(4.20m, Rule(Rounding.T_ROUNDING.NO_ROUNDING).ApplyRounding(4.20m));
            Assert.Equal(5m, Rule(Rounding.T_ROUNDING.ROUND_UP_TO_NEAREST_1_0).ApplyRounding(4.20m));
            Assert.Equal(4m, Rule(Rounding.T_ROUNDING.ROUND_DOWN_TO_NEAREST_1_0).ApplyRounding(4.20m));
            Assert.Equal(4.99m, Rule(Rounding.T_ROUNDING.ROUND_UP_TO_NEAREST_1_0_MINUS_0_01).ApplyRounding(4.20m));
            Assert.Equal(3.99m, Rule(Rounding.T_ROUNDING.ROUND_DOWN_TO_NEAREST_1_0_MINUS_0_01).ApplyRounding(4.20m));

            Rounding.T_ROUNDING User = Rounding.T_ROUNDING.USER_DEFINED;
            // For user-defined rules, 3.10 goes up to the next multiple of 0.25, which is 3.25, or
            // down to 3.00.
            Assert.Equal(3.25m, Rule(User).ApplyRounding(3.10m));
            Assert.Equal(3.00m, Rule(User, 0.25m, Rounding.T_ROUNDING_DIRECTION.DOWN_TO_NEAREST).ApplyRounding(3.10m));
            // The offset is applied after rounding: 3.25 minus 0.01 gives 3.24, and 3.25 plus 0.02
            // gives 3.27.
            Assert.Equal(3.24m, Rule(User, 0.25m, Rounding.T_ROUNDING_DIRECTION.UP_TO_NEAREST, 0.01m, Rounding.T_OFFSET_KIND.MINUS).ApplyRounding(3.10m));
            Assert.Equal(3.27m, Rule(User, 0.25m, Rounding.T_ROUNDING_DIRECTION.UP_TO_NEAREST, 0.02m).ApplyRounding(3.10m));
            // A value already on a step, such as 3.25, is left as it is. A step of zero leaves
            // 3.10 unrounded.
            Assert.Equal(3.25m, Rule(User).ApplyRounding(3.25m));
            Assert.Equal(3.10m, Rule(User, 0m).ApplyRounding(3.10m));
        }

        /// <summary>
        /// Builds a detached row with one int column, three more int columns and two decimal
        /// columns, so a rule can be written into it and read back without a database.
        /// </summary>
        static DataRow RoundingRow()
        {
            DataTable Table = new DataTable();
            Table.Columns.Add(A.b.av(59), typeof(int));
            foreach (int Key in new[] { 6998, 7015, 7052 })
            {
                Table.Columns.Add(A.b.av(Key), typeof(int));
            }
            Table.Columns.Add(A.b.av(7034), typeof(decimal));
            Table.Columns.Add(A.b.av(7039), typeof(decimal));
            return Table.NewRow();
        }

        [Fact]
        public void J26_RuleSurvivesItsRowAndKindsOutOfRangeLoadAsNoRounding()
        {
            Rounding Saved = Rule(Rounding.T_ROUNDING.USER_DEFINED, 0.5m, Rounding.T_ROUNDING_DIRECTION.DOWN_TO_NEAREST, 0.01m, Rounding.T_OFFSET_KIND.MINUS);
            DataRow Row = RoundingRow();
            // Writes a user-defined rule into the row: a step of 0.5, rounding down, minus 0.01.
            Assert.True(Saved.AddToRow(Row));
            Rounding Loaded = new Rounding();
            Assert.True(Loaded.GetFromRow(Row));
            Assert.Equal(Rounding.T_ROUNDING.USER_DEFINED, Loaded.RoundingKind);
            Assert.Equal(Rounding.T_ROUNDING_DIRECTION.DOWN_TO_NEAREST, Loaded.Direction);
            Assert.Equal(Rounding.T_OFFSET_KIND.MINUS, Loaded.OffsetKind);
            Assert.Equal(0.5m, Loaded.To);
            Assert.Equal(0.01m, Loaded.Offset);
            // The loaded rule still works: 3.80 goes down to 3.50, minus 0.01, giving 3.49.
            Assert.Equal(3.49m, Loaded.ApplyRounding(3.80m));

            // Writing 6 or -1 into the first of the three int columns makes GetFromRow load
            // NO_ROUNDING, so a stored value outside the kind range never gives an undefined kind.
            foreach (int Stored in new[] { 6, -1 })
            {
                Row[A.b.av(6998)] = Stored;
                Loaded.GetFromRow(Row);
                Assert.Equal(Rounding.T_ROUNDING.NO_ROUNDING, Loaded.RoundingKind);
            }
        }

        /// <summary>
        /// Builds a discount. Its Value goes through the setter, so capping applies here too.
        /// Without an access object, no currency symbol is available for ToString.
        /// </summary>
        static CDiscount Discount(CDiscount.T_DISCOUNT Type, decimal Value, string Description = "", CDataAccess Access = null)
        {
            CDiscount Result = new CDiscount(Access);
            Result.DiscountType = Type;
            Result.Value = Value;
            Result.DiscountDescription = Description;
            return Result;
        }

        [Fact]
        public void J27_DiscountsAreCappedNeverExceedTheTotalAndShowWithTheFilesCurrency()
        {
            // Discount text depends on the culture, so the test fixes en-GB and restores the
            // previous culture in finally, even if an assertion fails.
            CultureInfo Culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                using (TestFolder Folder = new TestFolder())
                {
                    CDataAccess Access = Folder.CreateCompanyFile();
                    CDiscount.T_DISCOUNT Percent = CDiscount.T_DISCOUNT.PERCENTAGE, Amount = CDiscount.T_DISCOUNT.AMOUNT;
                    // ValidDiscount caps a percentage at 100, raises a negative amount to 0 and
                    // leaves a large amount unchanged.
                    Assert.Equal(100m, CDiscount.ValidDiscount(Percent, 150m));
                    Assert.Equal(0m, CDiscount.ValidDiscount(Amount, -5m));
                    Assert.Equal(1500m, CDiscount.ValidDiscount(Amount, 1500m));
                    // The Value setter applies the same cap, so 250 percent is stored as 100.
                    Assert.Equal(100m, Discount(Percent, 250m).Value);

                    // A percentage works on the total: 10% of 250 gives 25. An amount is limited
                    // by the total: 40 off 30 gives 30, and 20 off 30 gives 20.
                    Assert.Equal(25m, Discount(Percent, 10m).DiscountAmount(250m));
                    Assert.Equal(30m, Discount(Amount, 40m).DiscountAmount(30m));
                    Assert.Equal(20m, Discount(Amount, 20m).DiscountAmount(30m));

                    CDiscount None = CDiscount.NoDiscount(Access);
                    Assert.Equal(0m, None.DiscountAmount(99m));
                    // The no-discount value is a 0% percentage described as "No discount".
                    // Comparing it with one built here relies on CDiscount's Equals.
                    Assert.Equal(Discount(Percent, 0m, "No discount"), None);
                    Assert.Equal("0%", None.ToString());
                    // Percentages show two decimals and a % sign. An amount with no access object
                    // shows only the number.
                    Assert.Equal("12.50%", Discount(Percent, 12.5m).ToString());
                    Assert.Equal("7", Discount(Amount, 7m).ToString());

                    CControlData Control = Access.ControlData;
                    // The currency symbol is saved into the file's control data and the file is
                    // reopened; a discount built on that access object then shows "€7".
                    Control.CurrencySymbol = "€";
                    Access.SaveItemAsFirstEntry(Control);
                    Access.Dispose();
                    Access = CDataAccess.CreateDBAccessObject(Folder.Path, "Company.db5", true);
                    Assert.Equal("€7", Discount(Amount, 7m, "", Access).ToString());
                    Access.Dispose();
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = Culture;
            }
        }

        [Fact]
        public void J27_DiscountEqualityXmlRoundTripAndComparerOrder()
        {
            // Equality needs type, value and description all to match. Changing any one of them,
            // or comparing with a string, gives false.
            CDiscount Trade = Discount(CDiscount.T_DISCOUNT.AMOUNT, 12.75m, "Trade");
            Assert.True(Trade.Equals(Discount(CDiscount.T_DISCOUNT.AMOUNT, 12.75m, "Trade")));
            Assert.False(Trade.Equals(Discount(CDiscount.T_DISCOUNT.PERCENTAGE, 12.75m, "Trade")));
            Assert.False(Trade.Equals(Discount(CDiscount.T_DISCOUNT.AMOUNT, 12.5m, "Trade")));
            Assert.False(Trade.Equals(Discount(CDiscount.T_DISCOUNT.AMOUNT, 12.75m, "Staff")));
            Assert.False(Trade.Equals((object)"Trade"));

            foreach (CDiscount Original in new[] { Trade, Discount(CDiscount.T_DISCOUNT.PERCENTAGE, 17.5m, "Staff") })
            {
                // Each discount is written to an XML element and loaded into a fresh CDiscount,
                // which must equal the original.
                CSimpleXmlElement Element = new CSimpleXmlElement("Discount");
                Assert.True(Original.AddToData(Element));
                CDiscount Loaded = new CDiscount();
                Assert.True(Loaded.LoadFromData(Element));
                Assert.Equal(Original, Loaded);
            }

            CSimpleXmlElement Unknown = new CSimpleXmlElement("Discount");
            // An unknown type text, "Voucher", loads as AMOUNT, and the value 150 is read as
            // given.
            Unknown.AddChildElement("DiscountType", "Voucher");
            Unknown.AddChildElement("DiscountValue", "150");
            CDiscount FromUnknown = new CDiscount();
            FromUnknown.LoadFromData(Unknown);
            Assert.Equal(CDiscount.T_DISCOUNT.AMOUNT, FromUnknown.DiscountType);
            Assert.Equal(150m, FromUnknown.Value);
            CDiscount FromNothing = new CDiscount();
            // Loading from null leaves the defaults: a 0% percentage with an empty description.
            FromNothing.LoadFromData(null);
            Assert.Equal(Discount(CDiscount.T_DISCOUNT.PERCENTAGE, 0m), FromNothing);

            List<CDiscount> Sorted = new List<CDiscount>
            {
                Discount(CDiscount.T_DISCOUNT.AMOUNT, 5m, "A"),
                Discount(CDiscount.T_DISCOUNT.PERCENTAGE, 10m, "B"),
                Discount(CDiscount.T_DISCOUNT.PERCENTAGE, 5m, "Z"),
                Discount(CDiscount.T_DISCOUNT.AMOUNT, 2m, "C"),
                Discount(CDiscount.T_DISCOUNT.PERCENTAGE, 10m, "A"),
            };
            // The comparer puts percentages before amounts, then orders by value and then by
            // description. That is why %10A comes before %10B.
            Sorted.Sort(new CDiscountComparer());
            // Each discount is keyed as "%" for percentages, then the value without trailing
            // zeros, then the description.
            Assert.Equal(new[] { "%5Z", "%10A", "%10B", "2C", "5A" },
                Sorted.Select(D => (D.DiscountType == CDiscount.T_DISCOUNT.PERCENTAGE ? "%" : "") + D.Value.ToString("0.##") + D.DiscountDescription).ToArray());
        }
    }
}
