// Stand-in for the HeroCtrl player controller asset: the attack flags and the base and weapon
// states that the game's scripts read and set; it moves nothing.
using UnityEngine;

public class HeroCtrl : MonoBehaviour {
	public enum BaseState { Base, Combat }
	public enum WeaponState { Unarmed, Rifle }

	public bool doAtk1;
	public bool doAtk1Down;
	public BaseState baseState = BaseState.Base;
	public WeaponState weaponState = WeaponState.Unarmed;
}
