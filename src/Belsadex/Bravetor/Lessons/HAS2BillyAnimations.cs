/*
 * Chooses, for each world and place, the animation played after a correct or wrong answer.
 * getAnimation uses the world as a key into dicFunc, which is built in Awake, and that lookup
 * picks one of four per-word methods. Each per-word method switches on place and, based on the
 * correct flag, returns either a "happy" or a "nono" AnimalAnimation. Those animations are built
 * fresh on each call from fixed point lists, except in three cases: the cactus case keeps state
 * between calls, and the lose-parent cases detach this object from its parent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Belsadex.Bravetor.Lessons{		
public class HAS2BillyAnimations : AnimalAnimations {
	public override void Awake(){
		// Awake fills dicFunc, so it must run before getAnimation. Worlds 0 to 3 are the only
		// keys.
		dicFunc = new Dictionary<int, GetAnimationFunc>{
		{0, getAnimationWord0},
		{1, getAnimationWord1},
		{2, getAnimationWord2},
		{3, getAnimationWord3}
		};
	}

	public override AnimalAnimation getAnimation(int world, int place, bool correct)
	{
		// A world outside 0 to 3 makes the Dictionary indexer throw KeyNotFoundException. The
		// place and correct flag are passed through unchanged.
		return dicFunc[world](place, correct);
	}
	
	//Two Guys
	public override Vector2 getColliderOffset(int world, int place){
		// Only world 2, place 4 moves the collider, by -1.1 on x. Every other pair gets
		// Vector2.zero.
		if(world == 2 && place == 4){
			return new Vector2(-1.1f, 0);
		}
		return Vector2.zero;
	}
	
	//Primera Palabra
	AnimalAnimation getAnimationWord0(int place, bool correct){
		// Places 1, 3, 5 and 6 use the left-hopping pair. Any other place, including ones not
		// handled here, falls to the default upward hop.
		switch(place){
			case 1:
				return correct ? getHappyLeftAnimation() : getNonoLeftAnimation();
			case 3:
				return correct ? getHappyLeftAnimation() : getNonoLeftAnimation();
			case 5:
				return correct ? getHappyLeftAnimation() : getNonoLeftAnimation();
			case 6:
				return correct ? getHappyLeftAnimation() : getNonoLeftAnimation();
			default:
				return correct ? getHappyAnimation() : getNonoAnimation();
		}
	}

	//Segunda Palabra
	
	AnimalAnimation getAnimationWord1(int place, bool correct){
		switch(place){
			case 3:
				return correct ? getHappyLeftAnimation() : getNonoTopLeftAnimation();
			case 5:
				return correct ? getHappyTopRightAnimation() : getNonoTopRightAnimation();
			case 7:
				return correct ? getHappyLeftAnimation() : getNonoLeftLittleTopAnimation();
			case 8:
				return correct ? getHappyIgloo() : getNonoRightAnimation();
			default:
				return correct ? getHappyAnimation() : getNonoAnimation();
		}
	}

	//Tercera Palabra
	AnimalAnimation getAnimationWord2(int place, bool correct){
		switch(place){
			case 1:
				return correct ? getHappyLeftFrontAnimation() : getNonoLeftAnimation();
			case 3:
				return correct ? getHappyTopRightAnimation() : getNonoTopRightAnimation();
			case 4:
				// Both outcomes give the cactus animation here, so only the first visit to this
				// place produces a visible animation; see nonoFirstTime.
				return correct ? getCactusAnimation() : getCactusAnimation();
			case 6:
				return correct ? getHappyIgloo() : getNonoRightAnimation();
			case 7:
				return correct ? getHappyTopRightAnimation() : getNonoTopRightAnimation();
			default:
				return correct ? getHappyAnimation() : getNonoAnimation();
		}
	}
	//Cuarta Palabra
	AnimalAnimation getAnimationWord3(int place, bool correct){
		switch(place){
			case 1:
				return correct ? getHappyLeftAnimation() : getNonoLeftAnimation();
			case 3:
				return correct ? getHappyTopRightAnimation() : getNonoTopRightAnimation();
			case 4:
				return correct ? getHappyTopRightAnimation() : getNonoTopRightAnimation();
			case 5:
				return correct ? getHappyLoseParentAnimation() : getNonoLoseParentAnimation();
			default:
				return correct ? getHappyAnimation() : getNonoAnimation();
		}
	}
	
	//Animaciones
	AnimalAnimation getHappyAnimation(){
		// Each animation takes a clip name, a point list starting at the origin, and a number.
		return new AnimalAnimation("happy", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(0f, 1.5f, 0f)
		}, 1.5f);
	}
	AnimalAnimation getHappyLeftAnimation(){
		// Moves 2 units left, rising to 0.5 at the third point and landing back at height 0.
		return new AnimalAnimation("happy", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(-1f, 0.25f, 0f),
			new Vector3(-1.5f, 0.5f, 0f),
			new Vector3(-1.75f, 0.25f, 0f),
			new Vector3(-1.9f, 0f, 0f),
			new Vector3(-2f, 0f, 0f)
		}, 2.5f);
	}
	AnimalAnimation getHappyLeftFrontAnimation(){
		// This is the same path as getHappyLeftAnimation but flatter in y and with z at -5 from
		// the third point on.
		return new AnimalAnimation("happy", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(-1f, 0.25f, 0f),
			new Vector3(-1.5f, 0.5f, -5f),
			new Vector3(-1.75f, 0.25f, -5f),
			new Vector3(-1.9f, 0f, -5f),
			new Vector3(-2f, 0f, -5f)
		}, 2.5f);
	}
	AnimalAnimation getHappyIgloo(){
		// This mirrors the left hop to the right at a lower height, with z at -5 from the third
		// point.
		return new AnimalAnimation("happy", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(1f, 0.1f, 0f),
			new Vector3(1.5f, 0.2f, -5f),
			new Vector3(1.75f, 0.1f, -5f),
			new Vector3(1.9f, 0f, -5f),
			new Vector3(2f, 0f, -5f)
		}, 2.5f);
	}
	AnimalAnimation getHappyTopRightAnimation(){
		return new AnimalAnimation("happy", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(1f, 1f, 0f)
		}, 1.5f);
	}
	AnimalAnimation getNonoAnimation(){
		// All "nono" paths go out, hold, and come back, so they end at the origin they started
		// from.
		return new AnimalAnimation("nono", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(0f, 1.3f, 0f),
			new Vector3(0f, 1.5f, 0f),
			new Vector3(0f, 1.5f, 0f),
			new Vector3(0f, 1.3f, 0f),
			new Vector3(0f, 0f, 0f)
		}, 4f);
	}
	
	AnimalAnimation getNonoTopLeftAnimation(){
		return new AnimalAnimation("nono", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(-0.8f, 1.3f, 0f),
			new Vector3(-0.9f, 1.5f, 0f),
			new Vector3(-1f, 1.5f, 0f),
			new Vector3(-0.9f, 1.3f, 0f),
			new Vector3(0f, 0f, 0f)
		}, 4f);
	}
	AnimalAnimation getNonoLeftLittleTopAnimation(){
		return new AnimalAnimation("nono", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(-0.8f, 0.3f, 0f),
			new Vector3(-0.9f, 0.5f, 0f),
			new Vector3(-1f, 0.5f, 0f),
			new Vector3(-0.9f, 0.3f, 0f),
			new Vector3(0f, 0f, 0f)
		}, 4f);
	}
	AnimalAnimation getNonoLeftAnimation(){
		return new AnimalAnimation("nono", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(-0.8f, 0f, 0f),
			new Vector3(-0.9f, 0f, 0f),
			new Vector3(-1f, 0f, 0f),
			new Vector3(-0.9f, 0f, 0f),
			new Vector3(0f, 0f, 0f)
		}, 4f);
	}
	AnimalAnimation getNonoRightAnimation(){
		return new AnimalAnimation("nono", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(0.8f, 0.05f, 0f),
			new Vector3(0.9f, 0.1f, 0f),
			new Vector3(1f, 0.1f, 0f),
			new Vector3(0.9f, 0.05f, 0f),
			new Vector3(0f, 0f, 0f)
		}, 4f);
	}
	
	/// <summary>
	/// This flag is set by the first cactus request and is never cleared in this class, so it stays
	/// set for the life of the component.
	/// </summary>
	bool nonoFirstTime = false;
	AnimalAnimation getCactusAnimation(){
		if(!nonoFirstTime){
			nonoFirstTime = true;	
			return new AnimalAnimation("cactus", new Vector3[]{
				new Vector3(0f, 0f, 0f),
				new Vector3(0f, 0f, 0f)
			}, 4f);
		}else{
			// Every cactus request after the first returns an animation with a null name, null
			// points and 0.
			return new AnimalAnimation(null, null, 0);
		}
	}
	AnimalAnimation getNonoTopRightAnimation(){
		return new AnimalAnimation("nono", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(0.8f, 1.3f, 0f),
			new Vector3(0.9f, 1.5f, 0f),
			new Vector3(1f, 1.5f, 0f),
			new Vector3(0.9f, 1.3f, 0f),
			new Vector3(0f, 0f, 0f)
		}, 4f);
	}
	AnimalAnimation getNonoLoseParentAnimation(){
		// Setting the parent to null detaches this object before the animation is returned, so the
		// detachment happens as soon as the animation is requested.
		transform.parent = null;
		return new AnimalAnimation("nono", null, 0);
	}
	AnimalAnimation getHappyLoseParentAnimation(){
		transform.parent = null;
		return new AnimalAnimation("happy", null, 0);
	}
}

}
