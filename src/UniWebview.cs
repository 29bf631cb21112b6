/// <summary>
/// Portrait is 0 and so the default.
/// </summary>
public enum UniWebViewOrientation
{
	Portrait,
	LandScape
}

/// <summary>
/// None is 0; Show and Hide calls here pass it when no edge animation is wanted.
/// </summary>
public enum UniWebViewTransitionEdge {
	/** Actually, this edge value is transparent to iOS webview. It was introduced to remove warning when passing a default
     * UniWebViewTransitionEdge value to Show and Hide functions.
     @note New since 0.2.0.
     */
	None,
	/** Represents that the trasition animation is on top edge.
	 @note New since 0.2.0.
	 */
	Top,
	/** Represents that the trasition animation is on left edge.
	 @note New since 0.2.0.
	 */
	Left,
	/** Represents that the trasition animation is on bottom edge.
	 @note New since 0.2.0.
	 */
	Bottom,
	/** Represents that the trasition animation is on right edge.
	 @note New since 0.2.0.
	 */
	Right
};
