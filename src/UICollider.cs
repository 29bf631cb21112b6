/*
 * An Image subclass with no members that requires a CanvasRenderer.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
public class UICollider : Image {

}
