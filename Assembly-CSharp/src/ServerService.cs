/*
 * Queues server requests and sends them over HTTP POST, each to ServerUrl plus the request type
 * name. SendCommand enqueues a RequestCommand and SendNextCommand starts the BeginSendCommand
 * coroutine unless lastCommand marks one in flight. BeginSendCommand shows the loading UI, blocks
 * clicks, waits out the minimum interval since lastResponseTime, posts the serialized request,
 * then hands the decoded response to the subclass's ParseServerResponse or reports
 * WWWRequestError. Handlers registered per request type go into two lazily created dispatchers
 * that ResponseHandler fires. RSA public-key encryption helpers sit alongside.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Galnevia.Common;
using DivinaMProtocol;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public abstract class ServerService<T> : Singleton<T> where T : MonoBehaviour
{
    /// <summary>
    /// Stamped after every request finishes, success or failure; its default minimum value means
    /// the first request never waits.
    /// </summary>
    protected DateTime lastResponseTime;

    protected SignalDispatcher commandDispatcher; // 指令同步回應
    protected SignalDispatcher responseDispatcher; // 遊戲內同步回應
    protected DefaultSerializer<ICommand> serializer;

    public string ServerUrl { get; set; }
    /// <summary>
    /// Request currently in flight; it is set when sending starts and nothing here clears it, so
    /// the service counts as busy until something does.
    /// </summary>
    protected RequestCommand lastCommand = null;
    public Queue<RequestCommand> queRequest = new Queue<RequestCommand>();


    /// <summary>
    /// Compared against elapsed TotalMilliseconds, so this interval is in milliseconds.
    /// </summary>
    protected float mMinimumRequestDuration = DivinaMProtocol.Common.CommonData.requestIntervalTime; /*這個時間內不送出下一個指令*/

    /// <summary>
    /// Seconds a request may wait for its reply before it is treated as timed out.
    /// </summary>
    protected float timeout = 30f;

    public bool IsRunning
    {
        get
        {
            // Busy while a request is in flight or any remain queued.
            return lastCommand != null || queRequest.Count > 0;
        }
    }

    /// <summary>
    /// Creates the serializer that every send needs, and keeps this object alive across scene
    /// loads.
    /// </summary>
    public void Awake()
    {
        serializer = new DefaultSerializer<ICommand>();

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Matches exact runtime types, so a request whose type is a subclass of the given type does
    /// not count; the in-flight request is checked before the queue.
    /// </summary>
    public virtual bool ContainsRequest(Type type)
    {
        if (lastCommand != null && lastCommand.serverRequest.GetType() == type)
        {
            return true;
        }

        if (queRequest != null && queRequest.Count > 0)
        {
            foreach (var item in queRequest)
            {
                if (item.serverRequest.GetType() == type)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Routes by the request's type, not the response's: response handlers fire first, then command
    /// handlers, only when data is non-null, while the callback runs even when data is null.
    /// </summary>
    protected virtual void ResponseHandler(ServerServiceEvent evt, Request req, Action<ServerServiceEvent> callback)
    {
        Type type = req.GetType();
        if (evt.data != null)
        {
            if (responseDispatcher != null)
            {
                responseDispatcher.Dispatch(type, evt.data);
            }

            if (commandDispatcher != null)
            {
                commandDispatcher.Dispatch(type, evt.data);
            }
        }

        if (callback != null)
        {
            callback(evt);
        }
    }

    public void AddResponseHandler<U>(Action<object> handler, int priority = 0, bool isOnce = false) where U : Request
    {
        AddResponseHandler(typeof(U), handler, priority, isOnce);
    }
    /// <summary>
    /// Creates the dispatcher on first registration; priority and isOnce pass straight to
    /// SignalDispatcher.
    /// </summary>
    public void AddResponseHandler(Type type, Action<object> handler, int priority = 0, bool isOnce = false)
    {
        if (responseDispatcher == null)
        {
            responseDispatcher = new SignalDispatcher();
        }

        responseDispatcher.AddHandler(type, handler, priority, isOnce);
    }
    public void RemoveResponseHandler<U>(Action<object> handler) where U : Request
    {
        RemoveResponseHandler(typeof(U), handler);
    }
    public void RemoveResponseHandler(Type type, Action<object> handler)
    {
        // Removing before any handler was ever added does nothing.
        if (responseDispatcher == null) return;

        responseDispatcher.RemoveHandler(type, handler);
    }

    public void AddCommandHandler<U>(Action<object> handler, int priority = 0, bool isOnce = false) where U : Request
    {
        AddCommandHandler(typeof(U), handler, priority, isOnce);
    }
    public void AddCommandHandler(Type type, Action<object> handler, int priority = 0, bool isOnce = false)
    {
        if (commandDispatcher == null)
        {
            commandDispatcher = new SignalDispatcher();
        }

        commandDispatcher.AddHandler(type, handler, priority, isOnce);
    }
    public void RemoveCommandHandler<U>(Action<object> handler) where U : Request
    {
        RemoveCommandHandler(typeof(U), handler);
    }
    public void RemoveCommandHandler(Type type, Action<object> handler)
    {
        if (commandDispatcher == null) return;

        commandDispatcher.RemoveHandler(type, handler);
    }

    /// <summary>
    /// The new request always joins the back of the queue; putOnTheFirstPosition only changes the
    /// busy check in SendNextCommand.
    /// </summary>
    public virtual void SendCommand(Request req, Action<ServerServiceEvent> responseCallback = null, System.Boolean putOnTheFirstPosition = false)
    {
        RequestCommand commandData = new RequestCommand
        {
            callBackFunction = responseCallback,
            serverRequest = req,
        };

        queRequest.Enqueue(commandData);

        SendNextCommand(putOnTheFirstPosition);
    }

    protected void SendNextCommand(System.Boolean putOnTheFirstPosition = false)
    {
        // With putOnTheFirstPosition the busy check is skipped, so the head of the queue starts at
        // once even while another request is in flight; that head is the newly added request only
        // if the queue was empty before.
        if (putOnTheFirstPosition == false)
        {
            if (lastCommand != null)
            {
                return;
            }
        }

        if (queRequest.Count <= 0) 
        {
            return;   
        }

        // StartCoroutine runs the coroutine up to its first yield immediately, so lastCommand is
        // already set when this returns.
        StartCoroutine(BeginSendCommand(queRequest.Dequeue()));
    }

    protected virtual IEnumerator BeginSendCommand(RequestCommand cmd)
    {
        lastCommand = cmd;
     
        // Loading UI opens and clicks are blocked before the cooldown wait, so the wait is covered
        // too.
        Singleton<UIManager>.Instance.Open(UIName.Loading);

        UIHelper.UseClick = false;

        /* 計算冷卻間隔 */
        var nowTime = DateTime.Now;
        // Example: with a 500 ms interval and the last reply 200 ms ago, coldDown is 300 and the
        // loop below waits that long; a zero or negative value skips waiting.
        var coldDown =  mMinimumRequestDuration - (nowTime - lastResponseTime).TotalMilliseconds;
        if (coldDown>0)
        {
            var timeup = nowTime.AddMilliseconds(coldDown);
            while (nowTime<timeup)
            {
                // Yielding a plain value resumes the coroutine on the next frame; the 10 is not a
                // delay.
                yield return 10;
                nowTime = DateTime.Now;
            }
        }
        
        Request req = cmd.serverRequest;

        string reqName = req.GetType().Name;
        // The request class name is appended to ServerUrl with no separator added; supplying a
        // body makes WWW send a POST.
        using (WWW www = new WWW(ServerUrl + reqName, serializer.Serialize(req).ToByteArray()))
        {
            Debug.Log(string.Format("Client送出封包, Request={0}, URL={1}", req.GetType(), www.url));

            DateTime reqTime = DateTime.Now;
            bool isTimeout = false;
            // Read only once, so if the device is offline when sending starts, the loop below ends
            // only through the timeout.
            bool isDisconnect = Application.internetReachability == NetworkReachability.NotReachable;
            // Since && binds before ||, when online the loop runs until the download finishes or
            // reports an error.
            while (isDisconnect || !www.isDone && string.IsNullOrEmpty(www.error))
            {
                yield return 10;
                // After timeout seconds, 30 by default, the loop stops and isTimeout routes to
                // WWWRequestError with "Time out".
                if ((DateTime.Now-reqTime).TotalSeconds> timeout)
                {
                    isTimeout = true;
                    break;
                }
            }

            // Set on every outcome, so the next request's cooldown counts from here even after an
            // error.
            lastResponseTime = DateTime.Now;

            Singleton<UIManager>.Instance.Close(UIName.Loading);

            UIHelper.UseClick = true;

            if (!isTimeout && string.IsNullOrEmpty(www.error))
            {
                object resData = null;
                byte[] bytes = www.bytes;
           
                // A deserialization failure is only logged and leaves resData null; serverRes is
                // also null when the object is not a Response, and ParseServerResponse then
                // receives null.
                try
                {
                    resData = serializer.DeSerialize(bytes);
                }
                catch (Exception excep)
                {
                    Debug.LogException(excep);
                }

                Response serverRes = resData as Response;
                ParseServerResponse(cmd, serverRes);
            }
            else
            {
                WWWRequestError(req, isTimeout ? "Time out" : www.error);
            }
        }
    }

    protected virtual void WWWRequestError(Request req, string error)
    {
        Debug.LogError(error + ", " + ServerUrl);
    }

    /// <summary>
    /// Subclasses decide how a reply is handled, including a null one.
    /// </summary>
    protected abstract void ParseServerResponse(RequestCommand cmd, Response res);

    /// <summary>
    /// Key in the XML form that FromXmlString reads; both encryption helpers load it into a fresh
    /// provider on each call.
    /// </summary>
    protected string RSAPublicKey = "<RSAKeyValue><Modulus>twhblfaR8KbgXUKx4kVj/jx8I30kVrJYYP+dJJUnPLyWmzEj8jksXg+WkIX0H8ty3UkbRgAbCtZdSA4deFBaa7l1Aym+TF2qcxkzkXSA8OM3TiQ8t1cMKfeXvikCoZ8EyyU5ts6M4HJBVNf6uVGgPPWYDZLjgMrGtjRNVEqbp8c=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    // 使用RSA公鑰加密
    public string RSAEncrypt(string data, bool fOAEP = false)
    {
        // 取得要加密的字串的byte[]
        byte[] dataBytes = Encoding.UTF8.GetBytes(data);
        // 加密byte[]並取得加密後的結果
        return RSACryptor(dataBytes, fOAEP);
    }

    /// <summary>
    /// Encrypts the bytes as one RSA block and returns it Base64-encoded, so the input must fit in
    /// a single block.
    /// </summary>
    public string RSACryptor(byte[] data, bool fOAEP = false)
    {

        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        rsa.FromXmlString(RSAPublicKey);

        return Convert.ToBase64String(rsa.Encrypt(data, fOAEP));
    }

    // 使用RSA公鑰加密，不限制長度
    public string RSAEncryptData(string data, bool fOAEP = false, int encryptionBufferSize = 117, int decryptionBufferSize = 128)
    {
        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        rsa.FromXmlString(RSAPublicKey);

        // 取得要加密的字串的byte[]
        byte[] dataBytes = Encoding.UTF8.GetBytes(data);
        byte[] encryptedBytes;
        using (MemoryStream outputStream = new MemoryStream())
        {
            // The default 117 leaves room for PKCS#1 v1.5's 11 bytes of padding inside a 128-byte
            // block.
            byte[] buffer = new byte[encryptionBufferSize];
            var bufferSize = buffer.Length;
            int offset = 0;
            while (true)
            {
                // The last chunk shrinks to the bytes left. Example: 300 input bytes give chunks
                // of 117, 117 and 66, each encrypted separately, for 384 output bytes.
                if (offset + bufferSize > dataBytes.Length)
                    bufferSize = dataBytes.Length - offset;

                buffer = new byte[bufferSize];
                Array.Copy(dataBytes, offset, buffer, 0, bufferSize);

                offset += bufferSize;
                var encryptBuffer = rsa.Encrypt(buffer, fOAEP);
                // Writes exactly decryptionBufferSize bytes per chunk, so output length is that
                // value times the chunk count.
                outputStream.Write(encryptBuffer, 0, decryptionBufferSize);
                Array.Clear(buffer, 0, bufferSize);
                // The exit test comes after a full pass, so even empty input goes through one pass
                // with a zero-length chunk.
                if (offset >= dataBytes.Length)
                    break;
            }
            encryptedBytes = outputStream.ToArray();
        }
        // 加密byte[]並取得加密後的結果
        return Convert.ToBase64String(encryptedBytes);
    }
}
