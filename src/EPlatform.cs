/// <summary>
/// Identifies a distribution platform; none is the zero value and so the default for an unset
/// field.
/// </summary>
public enum EPlatform
{
	none,
	googlePlay,
	amazon,
	apple
}
