/*
 * Compile-time constants that give the app name and its distribution channel identifier.
 */
namespace BelviNia.Data
{
    public static class SDKData
    {
        #region 渠道
        public const string AppName = "全民漂移";
        public const string ChannelId = "vivo";
        #endregion
    }
}
