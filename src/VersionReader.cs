/*
 * On Start, fills the attached Text with the compilation number in parentheses, followed by the
 * version code.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionReader : MonoBehaviour
{
    void Start ()
    {
        Text text = GetComponent<Text>();
		text.text="("+ContextAPI.compilationNumber+")"+ContextAPI.versionCode;
    }

    void Update ()
    {
    }
}
