/*
 * Caches this object's Button; InputListener invokes its onClick when Escape, the Android back
 * key, is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HardwareBackButton : MonoBehaviour
{
    Button button;
	
	void Awake ()
    {
        button = GetComponent<Button>();
	}
	
	void Update () 
    {
    }

    void InputListener()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            button.onClick.Invoke();
        }
    }
}
