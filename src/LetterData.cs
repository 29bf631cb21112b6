/*
 * Serializable set of names and asset-bundle paths for one letter, shown in the inspector with
 * tooltips giving example values; each field is a plain string with no checks.
 */
using UnityEngine;
using Belsadex.Bravetor.WordRecognition;
using System.IO;
using Ionic.Zip;
using Belsadex.Bravetor.Core;

[System.Serializable]
public class LetterData
{
    [Tooltip("Letter name.\nExample: a")]
    public string letterName;
    [Tooltip("Letter full name.\nExample: a_regular")]
    public string fullLetterName;
    [Tooltip("Path for voices in the Asset Bundle.\nExample: Assets/Audio/Regular/Voices/Resources")]
    public string voicesPath;
    [Tooltip("Path for root of the letter data in the Asset Bundle, this folder contains things like points.xml and the animation folder .\nExample: Assets/Letters/Regular")]
    public string dataPath;
}
