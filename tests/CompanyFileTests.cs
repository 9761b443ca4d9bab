using System.Linq;
using TelraDor;
using Xunit;

namespace TelraDor.Tests
{
    public class CompanyFileTests
    {
        [Fact]
        public void J01_NewCompanyFileHoldsDefaultVATRatesAndKeepsACustomerAcrossReopen()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                Assert.Equal(new[] { 0m, 5m, 20m }, Access.VATRates.Select(R => R.VATRateValue).OrderBy(V => V).ToArray());

                CCustomerData Customer = new CCustomerData();
                Customer.CompanyName = "Harbour Supplies";
                Customer.DataType = CCustomerData.T_TYPE.Customers;
                Access.Save(Customer);
                Access.Dispose();

                CDataAccess Reopened = CDataAccess.CreateDBAccessObject(Folder.Path, "Company.db5", true);
                Assert.NotNull(Reopened);
                Assert.NotNull(Reopened.CustomerDataList.CustomerRecord("Harbour Supplies"));
                Reopened.Dispose();

                CDataAccess.T_DB_STATUS Status;
                Assert.Null(CDataAccess.PrepareDBAccess(Folder.Path, "Missing.db5", out Status));
                Assert.Equal(CDataAccess.T_DB_STATUS.NO_DB_EXISTS, Status);
            }
        }
    }
}
