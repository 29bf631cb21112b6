/// <summary>
/// Callback shapes for requests: one passes text plus a result callback, the other passes success,
/// text and error codes.
/// </summary>
public delegate void onResultDelegate(string txt, onResultRequest result);
public delegate void onResultRequest(bool success, string txt, int[] errors);
