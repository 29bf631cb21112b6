namespace Facebook.Unity
{
    /// <summary>
    /// Interface for the results of an access token refresh operation.
    /// </summary>
    public interface IAccessTokenRefreshResult : IResult
    {
        /// <summary>
        /// Gets the resulting <see cref="Facebook.Unity.AccessToken"/> from the refresh operation.
        /// </summary>
        /// <value>The <see cref="Facebook.Unity.AccessToken"/>.</value>
        AccessToken AccessToken { get; }
    }
}
