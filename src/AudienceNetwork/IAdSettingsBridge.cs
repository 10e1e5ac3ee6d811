/*
 * Ad settings operations: register a test device, set a URL prefix and the child-directed flag,
 * and return a bidder token string.
 */
namespace AudienceNetwork
{
    /// Internal interface for `AdSettingsBridge`.
    internal interface IAdSettingsBridge
    {
        void addTestDevice(string deviceID);

        void setUrlPrefix(string urlPrefix);

        void setIsChildDirected(bool childDirected);

        string getBidderToken();
    }
}
