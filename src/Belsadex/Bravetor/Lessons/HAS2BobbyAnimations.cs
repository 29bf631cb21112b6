/*
 * Chooses per-world, per-place animations for a second character. It follows the same dicFunc
 * lookup as its sibling, but most places use the point-less "happyStep" and "nonoStep" clips. One
 * flag, nonoFirstTime, is shared by the snow and wrong-step animations, so whichever runs first
 * uses up the special first-time form for both. ResetNono clears that flag. The first wrong step
 * also shifts the first child sprite, and the shift is applied only once until the flag is reset.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Belsadex.Bravetor.Lessons{		
public class HAS2BobbyAnimations : AnimalAnimations {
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
		// A world that is not a key in dicFunc makes the Dictionary indexer throw
		// KeyNotFoundException.
		return dicFunc[world](place, correct);
	}

	//Bobby Face
	public override Vector2 getColliderOffset(int world, int place){
		// Only world 1, place 1 offsets the collider, by 1 on x. Every other pair gets zero.
		if(world == 1 && place == 1){
			return new Vector2(1, 0);
		}
		return Vector2.zero;
	}

	//Primera Palabra
	bool isInvertedWord0(int place){
		// Every place of every word reports false.
		return false;
	}
	AnimalAnimation getAnimationWord0(int place, bool correct){
		switch(place){
			case 1:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 3:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 4:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 5:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 6:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 7:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			default:
				return correct ? getHappyAnimation() : getNonoAnimation();
		}
	}
	//Segunda Palabra
	bool isInvertedWord1(int place){
		bool reflection = false;
		switch(place){
			default:
				break;
		}
		return reflection;
	}
	AnimalAnimation getAnimationWord1(int place, bool correct){
		switch(place){
			case 1:
				// Place 1 gives the snow animation whatever the answer, so the outcome here
				// depends only on the shared first-time flag.
				return correct ? getSnowAnimation() : getSnowAnimation();
			case 2:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 3:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 4:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 5:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 7:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 8:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			default:
				return correct ? getHappyAnimation() : getNonoAnimation();
		}
	}
	//Tercera Palabra
	bool isInvertedWord2(int place){
		bool reflection = false;
		switch(place){
			default:
				break;
		}
		return reflection;
	}
	AnimalAnimation getAnimationWord2(int place, bool correct){
		switch(place){
			case 1:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 2:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 3:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 6:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 7:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 8:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			default:
				return correct ? getHappyAnimation() : getNonoAnimation();
		}
	}
	//Cuarta Palabra
	bool isInvertedWord3(int place){
		return false;
	}
	Vector3 getPosWord3(int place){
		switch(place){
			default :
				break;
		}
		return Vector3.zero;
	}
	AnimalAnimation getAnimationWord3(int place, bool correct){
		switch(place){
			case 1:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 3:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 4:
				return correct ? getHappyStepAnimation() : getNonoStepAnimation();
			case 5:
				// Place 5 detaches this object from its parent, whichever the outcome.
				return correct ? getHappyLoseParentAnimation() : getNonoLoseParentAnimation();
			default:
				return correct ? getHappyAnimation() : getNonoAnimation();
		}
	}
	//Animaciones
	AnimalAnimation getHappyAnimation(){
		// This hop is lower than the one in the other animation set, reaching 0.8 on y.
		return new AnimalAnimation("happy", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(0f, .8f, 0f)
		}, 1.5f);
	}
	AnimalAnimation getHappyLittleLeftAnimation(){
		return new AnimalAnimation("happy", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(-1.25f, 0f, 0f)
		}, 1f);
	}
	AnimalAnimation getHappyLeftAnimation(){
		return new AnimalAnimation("happy", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(-1f, 0f, 0f),
			new Vector3(-1.5f, 0f, 0f),
			new Vector3(-1.75f, 0f, 0f),
			new Vector3(-1.9f, 0f, 0f),
			new Vector3(-2f, 0f, 0f)
		}, 2.5f);
	}
	AnimalAnimation getHappyLeftFrontAnimation(){
		return new AnimalAnimation("happy", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(-1f, 0f, 0f),
			new Vector3(-1.5f, 0f, -5f),
			new Vector3(-1.75f, 0f, -5f),
			new Vector3(-1.9f, 0f, -5f),
			new Vector3(-2f, 0f, -5f)
		}, 2.5f);
	}
	AnimalAnimation getHappyIgloo(){
		return new AnimalAnimation("happy", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(1f, 0.1f, -5f),
			new Vector3(1.5f, 0.2f, -5f),
			new Vector3(1.75f, 0.1f, -5f),
			new Vector3(1.9f, 0f, -5f),
			new Vector3(2f, 0f, -5f)
		}, 2.5f);
	}
	AnimalAnimation getHappyRightAnimation(){
		return new AnimalAnimation("happy", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(1.2f, 0f, 0f)
		}, 1.5f);
	}
	AnimalAnimation getNonoAnimation(){
		// This goes up to 0.8 on y and back to the origin, with 5 as its number instead of the 4
		// used by the side variants.
		return new AnimalAnimation("nono", new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(0f, .7f, 0f),
			new Vector3(0f, .8f, 0f),
			new Vector3(0f, .8f, 0f),
			new Vector3(0f, .7f, 0f),
			new Vector3(0f, 0f, 0f)
		}, 5f);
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
			new Vector3(0.8f, 0f, 0f),
			new Vector3(0.9f, 0f, 0f),
			new Vector3(1f, 0f, 0f),
			new Vector3(0.9f, 0f, 0f),
			new Vector3(0f, 0f, 0f)
		}, 4f);
	}
	
	AnimalAnimation getCactusAnimation(){
			return new AnimalAnimation("cactus", new Vector3[]{
				new Vector3(0f, 0f, 0f),
				new Vector3(0f, 0f, 0f)
			}, 4f);
	}
		/// <summary>
		/// This one flag guards both getSnowAnimation and getNonoStepAnimation. For example, if
		/// world 1, place 1 returns "snow" first, a later wrong answer at place 2 gets plain "nono"
		/// with no sprite shift.
		/// </summary>
		bool nonoFirstTime = false;
	AnimalAnimation getSnowAnimation(){
		if(!nonoFirstTime){
			nonoFirstTime = true;	
			// Snow carries no points and 0 as its number; later calls give a null name.
			return new AnimalAnimation("snow", null, 0);
		}else{
			return new AnimalAnimation(null, null, 0);
		}
	}
	AnimalAnimation getHappyStepAnimation(){
		return new AnimalAnimation("happyStep", null, 0);
	}
	AnimalAnimation getNonoStepAnimation(){
		// On the first wrong step since the last reset, this shifts the sprite and returns
		// "nonoStep". Later wrong steps return plain "nono" and leave the sprite alone.
		if(!nonoFirstTime){
			nonoFirstTime = true;	
			updateCollider();
			return new AnimalAnimation("nonoStep", null, 0);
		}else{
			return new AnimalAnimation("nono", null, 0);
		}
	}
	AnimalAnimation getNonoLoseParentAnimation(){
		transform.parent = null;
		return new AnimalAnimation("nono", null, 0);
	}
	AnimalAnimation getHappyLoseParentAnimation(){
		transform.parent = null;
		return new AnimalAnimation("happy", null, 0);
	}
	void updateCollider(){
		// This needs at least one child; GetChild(0) throws when there are none. The shift adds to
		// the sprite's current position, so each reset followed by another wrong step moves it a
		// further 1.15 on x.
		Transform sprite =  transform.GetChild(0);
		sprite.localPosition += new Vector3(1.15f, 0 , 0);
	}
	public void ResetNono(){
		// Clearing the flag re-arms both the snow animation and the one-time sprite shift on the
		// next wrong step.
		nonoFirstTime = false;
	}
}

}
