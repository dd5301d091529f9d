/*
 * Pairs a tutorial ID with its TEACH row, read once at Create; TutorialManager reads that row when
 * the board starts to decide whether to create the character.
 */
namespace Galnevia.Tutorial
{
    /// <summary>
    /// One tutorial: its TEACH row.
    /// </summary>
    public class TutorialItem
    {
        public int ID { get; private set; }
        public TEACH Data { get; private set; }

        public static TutorialItem Create(int id)
        {
            return new TutorialItem { ID = id, Data = ConstDataUtil.DataReader.GetRow<TEACH>((int)DN_EXPTABLE_ID.TEACH, id) };
        }
    }
}
