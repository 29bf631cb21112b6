namespace Facebook.Unity
{
    /// <summary>
    /// Interface for the results of an app link result.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the full navigation url.
        /// </summary>
        /// <value>The URL.</value>
        string Url { get; }
        /// <summary>
        /// Gets the target url that was requested.
        /// </summary>
        /// <value>The target URL.</value>
        string TargetUrl { get; }
        /// <summary>
        /// Gets the referer information.
        /// </summary>
        /// <value>The referer ref.</value>
        string Ref { get; }
        /// <summary>
        /// Gets custom dictionary specified on the link.
        /// </summary>
        /// <value>The extras.</value>
        System.Collections.Generic.IDictionary<string, object> Extras { get; }
    }

    /// <summary>
    /// Interface for the results of an app request.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the Id of the request.
        /// </summary>
        /// <value>The request ID.</value>
        string RequestID { get; }

        /// <summary>
        /// Gets the list of users to whom the request was sent.
        /// </summary>
        /// <value>To.</value>
        System.Collections.Generic.IEnumerable<string> To { get; }
    }
}
