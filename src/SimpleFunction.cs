/// <summary>
/// A parameterless void delegate for callbacks that carry no data.
/// </summary>
public delegate void SimpleFunction();
