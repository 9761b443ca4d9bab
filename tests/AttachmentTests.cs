/*
 * Checks how a company file stores attachments, through CDataAccess. Attachments are saved under a
 * document ID and read back after the file is opened again. They can be copied to other IDs with
 * or without their email flag, replaced all at once or deleted. Each test makes a new company file
 * inside a TestFolder and disposes the access object before the folder's using block ends.
 */
using System.Collections.Generic;
using System.Linq;
using DataUtilities;
using TelraDor;
using Xunit;

namespace TelraDor.Tests
{
    public class AttachmentTests
    {
        /// <summary>
        /// Turns a list into its file names in list order, so one assertion checks both the names
        /// and their order.
        /// </summary>
        static string[] Names(List<FileAttachment> Attachments)
        {
            return Attachments.Select(A => A.Filename).ToArray();
        }

        [Fact]
        public void J22_AttachmentsAreSavedListedCopiedAndDeleted()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                Access.SaveAttachments(new List<FileAttachment>
                {
                    new FileAttachment("order.pdf", new byte[] { 1, 2, 3 }),
                    new FileAttachment("photo.png", new byte[] { 4 })
                }, "INV-1");
                Access.Dispose();
                // The reads below go through a new access object opened on the same file, not the
                // one that did the saving.
                Access = CDataAccess.CreateDBAccessObject(Folder.Path, "Company.db5", true);

                Assert.Equal(new[] { "order.pdf", "photo.png" }, Names(Access.GetAttachments("INV-1")));
                Assert.Equal(new byte[] { 1, 2, 3 }, Access.GetAttachments("INV-1")[0].Data);
                Assert.Equal(new[] { "order.pdf", "photo.png" }, Access.GetAttachmentFilenamesForEmail("INV-1").ToArray());
                // The third argument sets the email flag of the copies. GetAttachmentsForEmail
                // leaves out QUO-1's copies and lists QUO-2's.
                Access.CopyAttachments("INV-1", "QUO-1", true);
                Access.CopyAttachments("INV-1", "QUO-2", false);
                Assert.Equal(new[] { "order.pdf", "photo.png" }, Names(Access.GetAttachments("QUO-1")));
                Assert.Empty(Access.GetAttachmentsForEmail("QUO-1"));
                Assert.Equal(new[] { "order.pdf", "photo.png" }, Names(Access.GetAttachmentsForEmail("QUO-2")));
                // The two originals plus two copies each for QUO-1 and QUO-2 make 6 rows, because
                // GetAttachments with no ID reads every ID.
                Assert.Equal(6, Access.GetAttachments().Count);

                // Saving for QUO-2 replaces its two copied attachments instead of adding to them,
                // which is why only terms.txt is left.
                Access.SaveAttachments(new List<FileAttachment> { new FileAttachment("terms.txt", new byte[0]) }, "QUO-2");
                Assert.Equal(new[] { "terms.txt" }, Names(Access.GetAttachments("QUO-2")));
                Access.DeleteAttachments("INV-1");
                Assert.Empty(Access.GetAttachments("INV-1"));
                // Deleting INV-1's two rows leaves QUO-1's two and QUO-2's one, making 3.
                Assert.Equal(3, Access.GetAttachments().Count);
                Access.Dispose();
            }
        }

        [Fact]
        public void J22_ReplaceAllKeepsEachAttachmentsOwnerAndFlag()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                Access.SaveAttachments(new List<FileAttachment> { new FileAttachment("a.pdf", new byte[] { 1 }) }, "INV-1");
                Access.CopyAttachments("INV-1", "INV-2", true);
                // All is read before INV-3 is saved, so it holds only the INV-1 original and the
                // INV-2 copy.
                List<FileAttachment> All = Access.GetAttachments();
                Access.SaveAttachments(new List<FileAttachment> { new FileAttachment("b.pdf", new byte[] { 2 }) }, "INV-3");
                // INV-3's row is not in All, so it goes. Each listed attachment comes back under
                // its own ID and email flag, so INV-2's copy stays out of the email list.
                Access.ReplaceAllAttachments(All);
                Assert.Equal(new[] { "a.pdf", "a.pdf" }, Names(Access.GetAttachments()));
                Assert.Empty(Access.GetAttachments("INV-3"));
                Assert.Equal(new[] { "a.pdf" }, Names(Access.GetAttachmentsForEmail("INV-1")));
                Assert.Empty(Access.GetAttachmentsForEmail("INV-2"));
                Assert.Equal(new[] { "a.pdf" }, Names(Access.GetAttachments("INV-2")));
                Access.Dispose();
            }
        }

        [Fact]
        public void J22_AnEmptyIDReadsAndWritesNothing()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                // Saving under an empty ID is expected to store no row, so even the read across
                // all IDs comes back empty.
                Access.SaveAttachments(new List<FileAttachment> { new FileAttachment("a.pdf", new byte[] { 1 }) }, "");
                Assert.Empty(Access.GetAttachments());
                Assert.Empty(Access.GetAttachments(""));
                Assert.Empty(Access.GetAttachmentsForEmail(""));
                Assert.Empty(Access.GetAttachmentFilenamesForEmail(""));
                Access.Dispose();
            }
        }
    }
}
