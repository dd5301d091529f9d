/*
 * Adds nothing, so it carries ConsumeFromReceiptRes's service data and product sequence.
 */
namespace DivinaMProtocol.Consume
{
    public class BiliUOChargeVerifyRes : ConsumeFromReceiptRes
    {
    }
}
