/*
 * Declares a version-check request and response that add no fields to their login base classes.
 */
using DivinaMProtocol;
using JsonFx;
using JsonFx.Json;


namespace DivinaMProtocol.Login
{
    public class ApplicationVersionCheckReq : LoginServerReq
    {


    }
    public class ApplicationVersionCheckRes : LoginServerRes
    {
    }
}
