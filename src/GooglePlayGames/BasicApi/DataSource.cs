/*
 * ReadCacheOrNetwork is 0, so default(DataSource) is ReadCacheOrNetwork.
 */
namespace GooglePlayGames.BasicApi {
	/// <summary> Where data should be read from: the cache or the network, or the network only.
	/// </summary>
	public enum DataSource {

		ReadCacheOrNetwork = 0,

		ReadNetworkOnly = 1,
	}
}
