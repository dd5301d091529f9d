/*
 * Inherits ConsumeFromReceiptRes unchanged, so it returns service data and a product sequence.
 */
namespace DivinaMProtocol.Consume
{
    public class UpdateDiamondRes : ConsumeFromReceiptRes
    {
    }
}
