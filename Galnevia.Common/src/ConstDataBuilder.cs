using System;
using System.IO;
using System.Text;

namespace Galnevia.Common
{
    // Builds the bytes ConstDataReader reads from a folder of table files (one file per table,
    // e.g. Assembly-CSharp/Data/ConstData/CARD_DATA.tsv), joined in file-name order, UTF-8, tab-separated:
    //   #TABLE<tab>2<tab>CARD_DATA      first line: the table id (ConstDataTables) and name (= row class name)
    //   n_ID<tab>n_COST<tab>s_MODEL     column names = the row class's field names (n_ int, f_ float, s_ text)
    //   1<tab>5<tab>M001                one row per line; n_ID is the half id (full id = table * 100000 + n_ID)
    // Empty lines are skipped, an empty cell reads as 0 / null, and \n in a cell is a line break.
    // The server stand-in gzips these bytes for the .gpc_ downloads; pcz/DEFAULT_TEXT.pcz holds them plain.
    public static class ConstDataBuilder
    {
        public static byte[] Build(string folder)
        {
            string[] files = Directory.GetFiles(folder, "*.tsv");
            Array.Sort(files, StringComparer.Ordinal);
            StringBuilder text = new StringBuilder();
            foreach (string file in files)
                text.Append(File.ReadAllText(file, Encoding.UTF8)).Append('\n');
            return Encoding.UTF8.GetBytes(text.ToString());
        }
    }
}
