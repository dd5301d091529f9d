// Stand-in for the game server's payment checks: every receipt is unpaid, unless a test has set
// the account paid in-process (Server.SetPaid); then the check credits those diamonds once.
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Consume;

namespace GameServer
{
    class PurchaseArea : IArea
    {
        public void Register(Dispatcher d)
        {
            d.On<ConsumeFromReceiptReq>((c, req) => Pay(c, new ConsumeFromReceiptRes(), req.type == ConsumeFromReceiptReq.StoreType.APP_STORE
                ? NotifyPlayInfo.NotifyType.DiamondIOS : NotifyPlayInfo.NotifyType.DiamondAndroid, Response_Result.err_InvalidReceipt));
            d.On<BiliUOChargeVerifyReq>((c, req) => Pay(c, new BiliUOChargeVerifyRes(), NotifyPlayInfo.NotifyType.DiamondAndroid, Response_Result.err_BiliUO_ChargeVerifyFail));
            d.On<ChargeQueryReq>((c, req) => c.Player.PaidDiamonds > 0
                ? new ChargeQueryRes { iResultValue = Response_Result.success_ChargeVerify, trade_no = "T" + c.Now }
                : Server.Reply(req, Response_Result.err_ChargeVerifyFail));
        }

        static Response Pay(Context c, ConsumeFromReceiptRes res, NotifyPlayInfo.NotifyType diamond, Response_Result unpaid)
        {
            Player p = c.Player;
            if (p.PaidDiamonds <= 0)
            {
                res.iResultValue = unpaid;
                return res;
            }
            int owned = diamond == NotifyPlayInfo.NotifyType.DiamondIOS ? p.Info.DiamondIOS : p.Info.DiamondAndroid;
            c.SetInfo(res, diamond, owned + p.PaidDiamonds);
            p.PaidDiamonds = 0;
            p.ConsumedProductSeq.Add(res.productSeq = p.ConsumedProductSeq.Count + 1);
            res.iResultValue = Response_Result.success_ChargeVerify;
            return res;
        }
    }
}
