using UnityEngine;
#if UNITY_IOS
#endif

namespace Facebook.Unity
{
    #region Enums
    /// <summary>
    /// The platform that's running FacebookSDK.
    /// </summary>
    public enum FacebookUnityPlatform
    {
        Unknown,
        Android,
        IOS,
        WebGL,
        WebPlayer,
    }

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }
    #endregion

    #region Delegates
    /// <summary>
    /// A delegate with a generic type that must implement IResult.  This is the delegate used to handle all Graph API responses.
    /// </summary>
    /// <param name="result">The result of the call, the type will be specific to the call and will be a subclass of IResult.</param>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>
    /// An event that is raised when the visibility of Unity changes.
    /// </summary>
    /// <param name="isUnityShown">Whether or not unity is active.</param>
    public delegate void HideUnityDelegate(bool isUnityShown);
    #endregion
}
