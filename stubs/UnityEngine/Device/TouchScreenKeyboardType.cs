// Stand-in for Unity's UnityEngine.TouchScreenKeyboardType (engine not available here).
namespace UnityEngine
{
	/// <summary>Layout of the on-screen keyboard.</summary>
	public enum TouchScreenKeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7
	}
}
