/*
 * Sits on the costume avatar, where Hero.ApplyCostumeByID adds it, and relays the avatar
 * Animator's events to the scene's Hero, looking it up on each call. ModifyComeonDirection mirrors
 * the eff_comeon child sprite whenever the Hero has any rotation other than identity. It shows an
 * alert when that child is absent.
 */
using UnityEngine;
using Melreza;

public class HeroProxy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void OnEndAttack(){
		FindObjectOfType<Hero>().OnEndAttack();
	}
	
	public void OnRageAttackHitPoint(){
		FindObjectOfType<Hero>().OnRageAttackHitPoint();
		
	}
	
	public void OnEndRageAttack(){
		FindObjectOfType<Hero>().OnEndRageAttack();		
	}
	
	public void OnFastEndAttack(){
		FindObjectOfType<Hero>().OnFastEndAttack();
		
	}
	
	public void OnStartRebirth()
	{
		FindObjectOfType<Hero>().AnimationEventStartRebirth();
	}
	
	public void OnMiddleRebirth()
	{
		FindObjectOfType<Hero>().AnimationEventMiddleRebirth();
	}
	
	public void OnEndRebirth()
	{
		FindObjectOfType<Hero>().AnimationEventEndRebirth();
	}
	
	public void OnInvincibilityAnimationEnd()
	{
		FindObjectOfType<Hero>().OnInvincibilityAnimationEnd();
	}
	
	public void ModifyComeonDirection()
	{
		Hero hero = FindObjectOfType<Hero>();
		GameObject obj = Util.getChildGameObject(gameObject, "eff_comeon");
		if(obj != null){
			obj.GetComponent<SpriteRenderer>().flipX = !(hero.transform.localRotation == Quaternion.identity);
		}else{
			AlertViewController.Instance.Show("no comeonobject", null);
 		}

	}
	
	public void BigShakeCamera()
	{
		FindObjectOfType<Background>().backgroundShake.ShakeCamera(30.5f, 0.05f);

	}
}
