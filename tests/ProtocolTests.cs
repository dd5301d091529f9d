/*
 * Checks the client's command serializer on its own, without the running client: the frame layout,
 * the short JSON keys, how defaults are handled and the refusal of unknown types. RoundTrip
 * serializes a command, takes the frame apart by hand to check its header and recover the JSON,
 * and then deserializes the same bytes, so each test can compare both the text sent over the wire
 * and the object that comes back.
 */
using System.Collections.Generic;
using System.Text;
using DivinaMProtocol;
using DivinaMProtocol.Battle;
using DivinaMProtocol.Card;
using DivinaMProtocol.Common;
using DivinaMProtocol.Consume;
using Galnevia.Common;
using Xunit;

public class ProtocolTests
{
    /// <summary>
    /// Built once and shared by every test in the class.
    /// </summary>
    static readonly DefaultSerializer<ICommand> serializer = NewSerializer();

    static DefaultSerializer<ICommand> NewSerializer()
    {
        typeof(BattleStartReq).ToString(); // loads the protocol assembly before the scan
        return new DefaultSerializer<ICommand>();
    }

    static T RoundTrip<T>(T command, out string json) where T : ICommand
    {
        // Frame layout: a 2-byte id length, the type's full name in ASCII, a 4-byte payload
        // length, then the payload as base64 text of gzip-compressed JSON; a 40-character name
        // with a 12-byte payload gives a 58-byte frame.
        byte[] frame = serializer.Serialize(command).ToByteArray();
        int idLength = System.BitConverter.ToUInt16(frame, 0);
        Assert.Equal(typeof(T).FullName, Encoding.ASCII.GetString(frame, 2, idLength));
        int payloadLength = System.BitConverter.ToInt32(frame, 2 + idLength);
        Assert.Equal(frame.Length, 2 + idLength + 4 + payloadLength);
        json = StringCompressor.GZipDecompressWithBase64(Encoding.UTF8.GetString(frame, 6 + idLength, payloadLength));
        return (T)serializer.DeSerialize(frame);
    }

    [Fact]
    public void RequestIsFramedUnderItsKeysAndLeavesOutItsDefaults()
    {
        BattleStartReq back = RoundTrip(new BattleStartReq { m_iStage = 101, m_SelectGroupIndex = 2 }, out string json);

        // Only non-default fields are written, under short keys: m_iStage as a and
        // m_SelectGroupIndex as c; m_iComradeIdentify is left out at 0 and comes back as 0.
        Assert.Equal("{\"a\":101,\"c\":2}", json);
        Assert.Equal(101, back.m_iStage);
        Assert.Equal(2, back.m_SelectGroupIndex);
        Assert.Equal(0L, back.m_iComradeIdentify);
    }

    [Fact]
    public void ResponseCarriesItsResultAndNoticesByName()
    {
        var res = new BattleEndRes { iResultValue = Response_Result.success_EnterBattleScene };
        res.CardNotifyInfo = new MutipleNotifyInfo<NotifyCardInfo, long>();
        res.CardNotifyInfo.Add(77, NotifyCardInfo.NotifyType.EXP, 50);

        BattleEndRes back = RoundTrip(res, out string json);

        // The result is written under _a as a string; the comparison with _600 means it equals
        // success_EnterBattleScene, and the notices come back keyed by strings, the card as 77 and
        // the type by its name.
        Assert.Contains("\"_a\":\"" + Response_Result._600 + "\"", json);
        Assert.Equal(Response_Result._600, back.iResultValue);
        Assert.Equal(50L, back.CardNotifyInfo.dicMultipleNotifyInfo["77"].dicNotifyInfo["EXP"]);
    }

    [Fact]
    public void DefaultsThatDifferFromZeroSurviveTheTrip()
    {
        Assert.True(RoundTrip(new BattleEndReq { m_bAssistBattleExist = true }, out _).m_bAssistBattleExist);
        Assert.Equal(99999999, ((AssistBattle)JsonFx.Json.JsonReader.Deserialize(JsonFx.Json.JsonWriter.Serialize(new AssistBattle { m_RemainHP = 99999999 }), typeof(AssistBattle))).m_RemainHP);
    }

    [Fact]
    public void UnknownAndUnregisteredTypesAreRefused()
    {
        byte[] frame = serializer.Serialize(new CardListReq()).ToByteArray();
        // Byte 3 is the type name's second character, so overwriting it gives a name that no
        // registered type has, and deserializing throws InvalidCastException.
        frame[3] = (byte)'X';
        Assert.Throws<System.InvalidCastException>(() => serializer.DeSerialize(frame));
        var e = Assert.Throws<System.IO.InvalidDataException>(() => serializer.Serialize(new Unregistered<int>()));
        Assert.Contains("Unregistered", e.Message);
    }

    class Unregistered<T> : GameServerReq
    {
    }

    [Fact]
    public void NoticeKeysAreTheTypesNames()
    {
        var info = new NotifyCardInfo();
        info.Add(NotifyCardInfo.NotifyType.Rare, 1);
        info.Add(NotifyCardInfo.NotifyType.Rare, 2);
        // Adding the same type twice leaves one entry holding the later value 2, so Add replaces
        // the value and does not sum.
        Assert.Equal(new Dictionary<string, long> { { "Rare", 2 } }, info.dicNotifyInfo);
    }
}
