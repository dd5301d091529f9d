/*
 * Builds a binary from two TSV tables in a temp folder and reads it into a fresh reader. Rows are
 * then looked up by short ID, by full ID (table number times 100000 plus the row ID), by table
 * name and by column value. SAMPLE_CARD maps to the nested row class; SAMPLE_NAME has no class and
 * comes back as a plain DataRow.
 */
using System.IO;
using Galnevia.Common;
using Xunit;

public class ConstDataTests
{
    public class SAMPLE_CARD : ConstDataRow<SAMPLE_CARD>
    {
        public int n_ID;
        public int n_COST;
        public float f_RATE;
        public string s_MODEL;
    }

    [Fact]
    public void BuilderOutputReadsBackByHalfAndFullId()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Row 16 leaves f_RATE empty. The second file uses CRLF line ends and a literal
        // backslash-n that comes back as a newline.
        File.WriteAllText(Path.Combine(folder, "SAMPLE_CARD.tsv"), "#TABLE\t2\tSAMPLE_CARD\nn_ID\tn_COST\tf_RATE\ts_MODEL\n15\t7\t1.5\tM015\n16\t9\t\tM016\n");
        File.WriteAllText(Path.Combine(folder, "SAMPLE_NAME.tsv"), "#TABLE\t508\tSAMPLE_NAME\r\nn_ID\ts_NAME\r\n15\tA\\nB\r\n");
        // A reader of its own: the client's tables (ConstDataReader.Instance) stay for the classes that follow.
        ConstDataReader reader = new ConstDataReader();
        reader.ReadData(ConstDataBuilder.Build(folder));

        SAMPLE_CARD card = reader.GetRow<SAMPLE_CARD>(2, 15);
        Assert.Equal(7, card.n_COST);
        Assert.Equal(1.5f, card.f_RATE);
        Assert.Equal("M015", card.s_MODEL);
        // 200015 is 2 * 100000 + 15, so the full ID finds the very same row object.
        Assert.Same(card, reader.GetRow<SAMPLE_CARD>(2, 200015));
        Assert.Same(card, reader.GetRowByFullID<SAMPLE_CARD>(200015));
        Assert.Equal(9, reader.GetTable("SAMPLE_CARD").GetRow<SAMPLE_CARD>(16).n_COST);
        Assert.Equal(2, reader.GetTable(2).Rows.Count);
        Assert.Null(reader.GetRow(2, 17));

        DataRow name = reader.GetRow(508, 50800015);
        Assert.Equal(typeof(DataRow), name.GetType());
        Assert.Equal("A\nB", name.Field<string>("s_NAME"));
        Assert.Equal(15, reader.GetRow(508, "n_ID", 15).Field<int>("n_ID"));
        Directory.Delete(folder, true);
    }
}
