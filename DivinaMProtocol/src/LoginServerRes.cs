/*
 * Marks responses from the login server; it adds no fields to Response.
 */
using JsonFx;
using JsonFx.Json;
using JsonFx.Serialization;


namespace DivinaMProtocol
{
    public abstract class LoginServerRes : Response
    {
    }
}
