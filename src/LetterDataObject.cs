using UnityEngine;

/// <summary>
/// Wraps one LetterData so it can be saved as an asset.
/// </summary>
public class LetterDataObject : ScriptableObject
{
    public LetterData letterData;
}
