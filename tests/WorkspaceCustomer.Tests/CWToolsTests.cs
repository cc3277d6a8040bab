/*
 * Exercises CWTools' revision lookups and its received-date check against rows seeded into the
 * test database. Each test calls Seed, builds CWTools on that Tools with IDocid set where needed,
 * and checks return codes together with the state a call leaves in INextIntRevNo, INextRevId and
 * ODsRevSeries. ValidatLcs is called only after GetRevisionSeries has filled ODsRevSeries, because
 * it takes that table as its input.
 */
using System.Data;
using Shared;
using Xunit;

namespace WorkspaceCustomer.Tests
{
    public class CWToolsTests
    {
        // Document 9201 is at revision A (index 1) of series 91: A, B, C.
        private static Tools Seed()
        {
            Tools oTools = Db.NewTools();
            // The deletes run first so each test starts from the same rows whatever an earlier run
            // left. The document's own revision and its user revision both point at series 91,
            // index 1, value A, so the next revision in that series is B.
            Db.Run(oTools, "DELETE FROM DOC_INFO WHERE IDOC_ID=9201", "DELETE FROM REV_SERIES_DTL_MSTR WHERE REV_SERIES_ID IN (91, 92)",
                "DELETE FROM DOC_LCS_HISTORY WHERE IDOC_ID=9201",
                "INSERT INTO REV_SERIES_DTL_MSTR (REV_SERIES_ID, INTERNAL_REV_NO, EXTERNAL_REV_NO) VALUES (91, 1, 'A'), (91, 2, 'B'), (91, 3, 'C'), (92, 1, '0')",
                "INSERT INTO DOC_INFO (IDOC_ID, DOC_NO, RELEASED_ON, REV_SERIES_ID, REV_NO_VALUE, USER_REV_SERIES_ID, USER_REV_NO_INDEX, USER_REV_NO_VALUE)" +
                " VALUES (9201, 'D-9201', '2026-12-10 15:00', 91, 'A', 91, 1, 'A')");
            return oTools;
        }

        [Fact]
        public void GetRevisionSeries_GivesTheRevisionAfterTheDocumentsOwn()
        {
            Tools oTools = Seed();
            CWTools oCW = new CWTools(ref oTools) { IDocid = 9201 };
            string sRev = null;

            // The test expects -1 to mean the document's own series 91. Its current index is 1
            // (A), so the next row is internal 2 (B), and all three rows of the series are loaded.
            Assert.Equal(1, oCW.GetRevisionSeries(1, "IFC", -1, ref sRev));
            Assert.Equal("B", sRev);
            Assert.Equal(2, oCW.INextIntRevNo);
            Assert.Equal(91, oCW.INextRevId);
            Assert.Equal(3, oCW.ODsRevSeries.Tables[0].Rows.Count);
        }

        [Fact]
        public void GetRevisionSeries_StartsAnotherSeriesAtItsFirstRevision()
        {
            Tools oTools = Seed();
            CWTools oCW = new CWTools(ref oTools) { IDocid = 9201 };
            string sRev = null;

            // Naming series 92 starts at its only row, with external value 0. A series id that has
            // no rows, -5, gives -1.
            Assert.Equal(1, oCW.GetRevisionSeries(0, "IFC", 92, ref sRev));
            Assert.Equal("0", sRev);
            Assert.Equal(-1, oCW.GetRevisionSeries(0, "IFC", -5, ref sRev));
        }

        [Fact]
        public void ValidatLcs_FindsTheInternalNumberOfTheTypedRevision()
        {
            Tools oTools = Seed();
            CWTools oCW = new CWTools(ref oTools) { IDocid = 9201 };
            string sRev = null;
            oCW.GetRevisionSeries(1, "IFC", -1, ref sRev);
            DataTable oDtRevisions = oCW.ODsRevSeries.Tables[0];

            // C is the third row of series 91, so INextIntRevNo becomes 3. Z is in no row, so the
            // call returns 0 and sets INextIntRevNo back to -1.
            Assert.Equal(1, oCW.ValidatLcs(oDtRevisions, "IFC", "C", "91"));
            Assert.Equal(3, oCW.INextIntRevNo);
            Assert.Equal(0, oCW.ValidatLcs(oDtRevisions, "IFC", "Z", "91"));
            Assert.Equal(-1, oCW.INextIntRevNo);
        }

        [Fact]
        public void Validate_ClientCommentDate_RefusesADateBeforeTheRelease()
        {
            Tools oTools = Seed();
            CWTools oCW = new CWTools(ref oTools);
            string sErr = null;

            // The document was released in the afternoon of the seeded day. An earlier time on
            // that same day still passes, so only the date part is compared, and the day before
            // fails with message M_7737. Document 9299 has no DOC_INFO row, so the call fails with
            // M_5971.
            Assert.Equal(1, oCW.Validate_ClientCommentDate(Enumerators.ObjectType.Document, 9201, "2026-12-10 08:00", ref sErr));
            Assert.Equal(-1, oCW.Validate_ClientCommentDate(Enumerators.ObjectType.Document, 9201, "2026-12-09", ref sErr));
            Assert.Equal(WMsg.MsgManager.GetMessage("M_7737"), sErr);
            Assert.Equal(-1, oCW.Validate_ClientCommentDate(Enumerators.ObjectType.Document, 9299, "2026-12-09", ref sErr));
            Assert.Equal(WMsg.MsgManager.GetMessage("M_5971"), sErr);
        }
    }
}
