/*
 * Base for login server requests; it adds a device version string to Request.
 */
using System.ComponentModel;
using JsonFx;
using JsonFx.Json;
using JsonFx.Serialization;


namespace DivinaMProtocol
{
    public abstract class LoginServerReq : Request
    {
        #region Client -> Login

        /// <summary>
        /// The key "_b" does not clash with the letter keys "a" to "d" that the subclasses here
        /// use.
        /// </summary>
        [DefaultValue("")]
        [JsonName("_b")]
        public string m_sDeviceVersion;
        #endregion
    }   
}
