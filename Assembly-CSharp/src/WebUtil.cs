using System;

public static class WebUtil
{
    public static string CombineURL(Uri baseUri, string path)
    {
        return new Uri(baseUri, path).AbsoluteUri;
    }

    /// <summary>
    /// Adds a query that differs on every call, so no cache answers the request.
    /// </summary>
    public static string GetNoCacheURL(string url)
    {
        return url + (url.Contains("?") ? "&" : "?") + "nocache=" + DateTime.Now.Ticks;
    }
}
