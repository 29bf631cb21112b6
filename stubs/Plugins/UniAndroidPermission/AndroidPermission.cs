// Stand-in for the UniAndroidPermission plug-in's AndroidPermission enum (not available here).
/// <summary>Android runtime permissions the app asks for.</summary>
public enum AndroidPermission
{
	GET_ACCOUNTS
}
