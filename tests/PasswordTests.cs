/*
 * Checks PasswordList against a company file: added and saved entries persist across a reopen,
 * lookups match values with or without case, and masks select defaults. A list built with true
 * puts the management password first and changes how deletes act. Each test reopens the file
 * through its TestFolder and disposes the final access itself.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TelraDor;
using Xunit;

namespace TelraDor.Tests
{
    public class PasswordTests
    {
        [Fact]
        public void J23_PasswordsAddedAndSavedThroughTheListComeBackAfterReopen()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                // Built with false, the list leaves out the management entry. A new file has no
                // entries, so no password is needed.
                PasswordList List = new PasswordList(Access, false);
                Assert.False(List.PasswordNeeded);
                Password Clerk = new Password { Name = "Clerk", Value = "abcdef", DefaultMask = 2 };
                List.Add(Clerk);
                List.Add(new Password { Name = "Boss", Value = "QWERTY", DefaultMask = 6 });
                // The value is changed after Add, and Save writes the change; after the reopen
                // Clerk reads ghijkl.
                Clerk.Value = "ghijkl";
                List.Save(Clerk);
                Access = Folder.Reopen(Access);

                List = new PasswordList(Access, false);
                Assert.True(List.PasswordNeeded);
                // Entries come back in the order they were added.
                Assert.Equal(new[] { "Clerk:ghijkl:2", "Boss:QWERTY:6" },
                    List.Passwords.Select(P => P.Name + ":" + P.Value + ":" + P.DefaultMask).ToArray());
                Access.Dispose();
            }
        }

        [Fact]
        public void J23_UniquePasswordInUseRecordForAndDefaultFor()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                PasswordList List = new PasswordList(Access, false);
                Password Clerk = new Password { Name = "Clerk", Value = "abcdef", DefaultMask = 2 };
                Password Boss = new Password { Name = "Boss", Value = "QWERTY", DefaultMask = 6 };
                List.Add(Clerk);
                List.Add(Boss);

                // Six capital letters after the hidden string the generator starts from.
                string Unique = List.CreateUniquePassword();
                Assert.Matches("^" + Regex.Escape(A.b.av(0)) + "[A-Z]{6}$", Unique);
                // A created password starts with the string that the management password is reset
                // to further down.
                Assert.False(List.PasswordInUse(Unique, null));

                // PasswordInUse ignores case: ABCDEF matches Clerk's abcdef. Passing Clerk as the
                // second argument leaves Clerk's own value out of the check.
                Assert.True(List.PasswordInUse("ABCDEF", null));
                Assert.False(List.PasswordInUse("ABCDEF", Clerk));
                Assert.True(List.PasswordInUse("qwerty", Clerk));
                Assert.Same(Boss, List.PasswordRecordFor("QWERTY"));
                // PasswordRecordFor matches case exactly, so qwerty finds nothing.
                Assert.Null(List.PasswordRecordFor("qwerty"));

                // Clerk, added first, is returned for bit 2 even though Boss's mask 6 also has it.
                // Bit 4 is set only in Boss's 6, and no entry has bit 8.
                Assert.Same(Clerk, List.DefaultFor(2));
                Assert.Same(Boss, List.DefaultFor(4));
                Assert.Null(List.DefaultFor(8));
                Access.Dispose();
            }
        }

        [Fact]
        public void J23_ManagementPasswordComesFirstAndDeletingAnEntryWithBitZeroClearsItInsteadOfARow()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                PasswordList Rows = new PasswordList(Access, false);
                Rows.Add(new Password { Name = "Clerk", Value = "abcdef", DefaultMask = 2 });
                Rows.Add(new Password { Name = "Deputy", Value = "ghijkl", DefaultMask = 1 });
                Access.ManagementData.SuperName = "Owner";
                Access.ManagementData.Password = "TOPSEC";
                Access.SaveItemAsFirstEntry(Access.ManagementData);
                Access = Folder.Reopen(Access);

                PasswordList List = new PasswordList(Access, true);
                Assert.Equal(new[] { "Owner", "Clerk", "Deputy" }, List.Passwords.Select(P => P.Name).ToArray());
                Assert.Equal("TOPSEC", List.Passwords[0].Value);
                // The management entry is listed first and now wins bit 2 over Clerk.
                Assert.Equal("Owner", List.DefaultFor(2).Name);
                Assert.Equal(2, new PasswordList(Access, false).Passwords.Count);

                // Passwords[1] is read afresh for each call. After both calls and a reopen, only
                // Deputy remains among the stored rows, the management password equals the prefix
                // of created passwords, and a list built with true no longer shows Owner.
                List.Delete(List.Passwords[1]);
                List.Delete(List.Passwords[1]);
                Access = Folder.Reopen(Access);
                Assert.Equal(new[] { "Deputy" }, Access.GetPasswords().Select(P => P.Name).ToArray());
                Assert.Equal(A.b.av(0), Access.ManagementData.Password);
                Assert.Equal(new[] { "Deputy" }, new PasswordList(Access, true).Passwords.Select(P => P.Name).ToArray());
                Access.Dispose();
            }
        }
    }
}
