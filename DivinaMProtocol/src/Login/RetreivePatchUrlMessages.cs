/*
 * Pairs an empty request with a response that lists URL strings under one-letter keys: the patch
 * URL, an announcement URL, terms, contact and store links. The response also carries an
 * ActivationCodeControl flag. Every URL field is a plain string, and each defaults to empty only
 * through its attribute.
 */
using DivinaMProtocol;
using JsonFx;
using JsonFx.Json;
using System.ComponentModel;


namespace DivinaMProtocol.Login
{
    public class RetreivePatchUrlReq : LoginServerReq
    {
    }
    public class RetreivePatchUrlRes : LoginServerRes
    {
        [JsonName("a")]
        [DefaultValue("")]
        public string Url;

        [JsonName("b")]
        [DefaultValue("")]
        public string AnnounceUrl;

        [JsonName("c")]
        [DefaultValue("")]
        public string TermsOfStoreUrl;

        [JsonName("d")]
        [DefaultValue("")]
        public string ContanctUsUrl;

        [JsonName("e")]
        [DefaultValue("")]
        public string TermsOfUseUrl;

        [JsonName("f")]
        [DefaultValue("")]
        public string AppStoreUrl;

        [JsonName("g")]
        [DefaultValue("")]
        public string AndroidStoreUrl;

        [JsonName("h")]
        [DefaultValue("")]
        public bool ActivationCodeControl;
    }
}
