/// <summary>What a diamond payment is for (ConsumeReq.type).</summary>
public enum Consume_Type
{
    ReliveResurrection = (int)DivinaMProtocol.Consume.ConsumeReq.ConsumptionType.REBORN,
}
