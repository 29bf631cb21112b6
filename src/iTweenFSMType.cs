/// <summary>
/// Eight tween kinds, from all to look, for choosing a tween type.
/// </summary>
public enum iTweenFSMType {
	all, 
	move, 
	rotate, 
	scale, 
	shake, 
	position, 
	value, 
	look
}
