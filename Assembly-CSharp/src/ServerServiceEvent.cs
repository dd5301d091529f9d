/*
 * RequestCommand pairs a queued request with its optional reply callback; ServerServiceEvent
 * carries status code, error message and data under EVENT_NAME.
 */
using System;
using System.Net;

public sealed class RequestCommand
{
    public Action<ServerServiceEvent> callBackFunction;
    public DivinaMProtocol.Request serverRequest;
}


public class ServerServiceEvent : GameEvent
{
    public static string EVENT_NAME = "ServerCommEvent";
    public HttpStatusCode statusCode;
    public string errorMessage;

    public object data;

    public ServerServiceEvent()
    {
        name = EVENT_NAME;
    }
}
