/*
 * Controls the player character: attacks to either side, taking hits, rage attacks and the costume
 * avatar it wears. Attack and death flow is gated by status, which leaves IDLE while an attack or
 * rage animation runs. Animation events that the avatar's HeroProxy forwards back here restore it.
 * Hit points live in Life, whose setter redraws the heart icons, and a hit that leaves life above
 * zero grants invincibility until the shield animation ends. ApplyCostumeByID swaps in a new
 * avatar prefab and resets animation and life.
 */
using UnityEngine;
using System.Collections.Generic;//필수라네
using UnityStandardAssets.ImageEffects;
using Melreza;

public class Hero : MonoBehaviour {
	public enum Status{
		IDLE =1,
		ATTACKING=2,
		DEAD=3,
		RAGING=4
	}


	public Animator animator;
	public GameController gameController;
	
	//질러 그냥 공용으로 쓰자.
	public CostumeInfo costumeInfo;
	
	public GameObject headPostionObject;
	
	private int attackCombo =0;
	private const float ATTACK_RANGE =1.6f;
	
	
	public Status status;
	public bool bLeftDirection;
	public bool bHunt;
	public GameObject damagePrefebs;
	public GameObject avator;
	public GameObject heartRoot;
	public GameObject firstHeart;
	public GameObject secondHeart;
	public GameObject shieldReflectRootObject;
	public GameObject shieldDamageObject;
	public Animator shieldDamageAnimator;
	public Animator shieldAnimator;

	public SpriteRenderer firstHeartSR;
	public SpriteRenderer	secondHeartSR;
	
	[HideInInspector]
	private int _life = 1;
	/// <summary>
	/// Setting Life always redraws the hearts: 2 shows one heart, 3 shows two, and 1 or less shows
	/// none.
	/// </summary>
	public int Life{
		get{
			return _life;
		}
		set{
			_life = value;
			ReArrangeLifeHearts();
		}
	}
	
	public Vector3 Position{
		get{
			return Vector3.zero;
		}
	}

	/// <summary>
	/// Set while the shield or a rebirth animation runs. OnDead ignores hits while it is true.
	/// </summary>
	public bool isInvincibility = false;
	public bool isPauseForDead = false;

	void Start () {
		status = Status.IDLE;
		ApplyCostumeByID(Melreza.Singleton<GameProperty>.Instance.GetCostumeID(), false);
	}

	void Update(){
		// Keyboard shortcuts for attacks and rage mode, active only in development builds.
		if(Debug.isDebugBuild)
		{
			if(Input.GetKeyDown(KeyCode.A)){
				OnLeftAttack();
			}
			if(Input.GetKeyDown(KeyCode.L)){
				OnRightAttack();
			}
			if(Input.GetKeyDown(KeyCode.K)){
				FindObjectOfType<GameController>().SetRageMode();
			}
		}
	}
	
	public void PlayStartAnimation()
	{
		animator.Play("cha_start");		
		ApplyUpgradeEffect();
		gameController.PlayLetsCrush();
	}

	void ApplyUpgradeEffect()
	{
		// Feeds the current upgrade values into the animator's attackSpeed and failAttackSpeed
		// parameters.
		float attackSpeed =  Singleton<UpgradeInfoParser>.Instance.GetCurrentUpgradeInfoBytype(UpgradeInfo.TYPE.ATTACK_SPEED).affectValue;
		animator.SetFloat("attackSpeed", attackSpeed); 

		float DEX =  Singleton<UpgradeInfoParser>.Instance.GetCurrentUpgradeInfoBytype(UpgradeInfo.TYPE.DEX).affectValue;
		animator.SetFloat("failAttackSpeed", DEX); 

	}

	public void ApplyCostumeByID(int id, bool bSpecialAnim){ //안드로이드 stackOverFlow 때문에 Resource.Load로 받아옴.
		
		// The shield root sits under the old avatar. It is detached first so it survives the
		// avatar's Destroy, and is reattached under the new avatar at the end.
		shieldReflectRootObject.transform.parent = null;
		CostumeInfo info = Singleton<CostumeInfoParser>.Instance.GetCostumeInfoByID(id);
		GameObject prefebs = Instantiate(Resources.Load<GameObject>("costume/"+info.prefebsName)  )as GameObject;
		// Only the prefab's first child is kept as the avatar. The emptied wrapper instance is
		// destroyed after the avatar has been reparented.
		GameObject avator = prefebs.transform.GetChild(0).gameObject;
		if(this.avator != null)
		{
			Destroy(this.avator);
		}

		this.avator = avator;
		avator.transform.SetParent(transform, false);
		// HeroProxy on the avatar receives the Animator's events and forwards them to this Hero.
		avator.AddComponent<HeroProxy>();
		AudioSource source = avator.GetComponent<AudioSource>();
		if(source != null)
		{
			source.playOnAwake = Singleton<GameProperty>.Instance.GetSoundOn();
		}

		animator = avator.GetComponent<Animator>();

		// Reset still sees the previous costumeInfo, so the new costume's life is applied
		// afterwards.
		Reset(bSpecialAnim);
		Destroy(prefebs);
		animator.enabled = true;

		costumeInfo = info;
		Life = info.life;

		shieldReflectRootObject.transform.SetParent(avator.transform.GetChild(0));

	}

	public void RefreshVoiceAudioSource(){
		AudioSource source = GetComponentInChildren<HeroProxy>().gameObject.GetComponent<AudioSource>();
		if(source != null)
		{
			source.playOnAwake = Singleton<GameProperty>.Instance.GetSoundOn();
		}

	}
	
	public void ReArrangeLifeHearts(){
		heartRoot.SetActive(true);
		
		if(Life == 2)
		{
			heartRoot.transform.localPosition = new Vector3(0, 4.59f, 0);
			firstHeart.SetActive(true);
			secondHeart.SetActive(false);
		}else if(Life == 3){
			heartRoot.transform.localPosition = new Vector3(-0.5f, 4.59f, 0);
			firstHeart.SetActive(true);
			secondHeart.SetActive(true);
		}else if(Life <=1 ){
			firstHeart.SetActive(false);
			secondHeart.SetActive(false);	
		}
		if(this.gameController.status ==GameController.STATUS.MAIN && ! this.gameController.uiController.costumePanel.gameObject.activeSelf){
			return;
		}
	}
	
	public void Reset(bool bSpecial)
	{
		status = Status.IDLE;
		if(bSpecial)
		{
			animator.Play("cha_special");		
		}else{
			animator.Play("cha_stand00");		
		}

		if(costumeInfo != null)
		{
			Life = costumeInfo.life;
		}
	}
	
	public void PlayBackgroundEnterBattenAnimation()
	{
		
	}
	
	public void OnDead(string deadAnimation, bool bLeft, string log){ //이건 Enemy에서 콜 해준 Animafton이네?
		if(isInvincibility){
			return ;
		}

		// Example: with 3 lives, a hit drops Life to 2. The setter hides the second heart, and the
		// branch below re-enables it to play gui_heart01. At 0 or less the hero dies instead.
		Life --;
		
		if(Life >0)
		{
			if(Life ==1 )
			{
				firstHeart.SetActive(true);
				firstHeart.GetComponentInChildren<Animator>().Play("gui_heart01");
			}else if(Life==2){
				secondHeart.SetActive(true);
				secondHeart.GetComponentInChildren<Animator>().Play("gui_heart01");
			}
			
			isInvincibility = true;
			shieldReflectRootObject.SetActive(true);
			shieldAnimator.Play("eff_sheild", 0, 0.0f);
		}else{
			OnInvincibilityAnimationEnd();
			shieldReflectRootObject.SetActive(false);
			// The death sequence runs only from IDLE or ATTACKING. A second lethal hit, or a hit
			// during the rage animation, does not restart it.
			if(status != Status.RAGING && status != Status.DEAD){
				if(bLeft){
					avator.transform.localRotation = new Quaternion(0, 0.5f,0,0);
				}else{
					avator.transform.localRotation = Quaternion.identity;
				}
				gameController.uiController.ingamePanel.rageAttackButton.interactable=false;
				status = Status.DEAD;
				animator.Play(deadAnimation);
				// GameOver is deferred by 2 seconds, after the death animation starts.
				Invoke("GameOver", 2.0f);
				GACenter.Instance.LogEvent("gameover_detail", "["+GameProperty.Instance.GetWaveVersion() + "v]:" + log );			
				Util.GetAudioController().PlaySound(Util.GetAudioController().heroDead);
			}
		}
	}
	
	public void OnInvincibilityAnimationEnd(){
		shieldReflectRootObject.SetActive(false);
		isInvincibility = false;
	}
	
	void GameOver(){
		gameController.GameOver();
	}
	
	public void OnLeftAttack()
	{
		bLeftDirection= true;
		OnAttack();
	}
	
	public void OnRightAttack()
	{
		bLeftDirection= false;
		OnAttack();
	}
	
	
	public void OnAttack()
	{
		// Attacks are ignored until an animation event sets status back to IDLE. During rage or
		// death nothing happens.
		if(status == Status.IDLE)
		{
			bHunt = false;
			status = Status.ATTACKING;
			
			if(bLeftDirection){
				avator.transform.localRotation = new Quaternion(0, 0.5f,0,0);
			}else{
				avator.transform.localRotation = Quaternion.identity;
			}
			
			FindObjectOfType<Background>().backgroundShake.ShakeCamera(7.5f, 0.02f);
			
			GameObject enemy = FindNearestTarget(bLeftDirection);
			
			if(enemy == null ){//실패
				Util.GetAudioController().PlaySound(Util.GetAudioController().heroAttack);
				PlayFailAttackAnimation();
				return;
			}
			
			if( enemy.GetComponentInChildren<AIBomber>()  == null  ){
				Util.GetAudioController().PlaySound(Util.GetAudioController().heroAttack);
				
			}else{
				Util.GetAudioController().PlaySound(Util.GetAudioController().heroAttackLv2);
			}
			
			// A target counts as hit only within 1.6 units of x = 0. For example, x = -1.2 hits,
			// while x = -2.0 plays the miss animation and resets the combo.
			float absX = Mathf.Abs(enemy.transform.position.x);
			if(absX < ATTACK_RANGE)
			{
				bHunt = true;
				Instantiate(damagePrefebs,enemy.transform.position, Quaternion.identity);
			}
			
			if(status != Status.RAGING){
				if(bHunt){
					// PlayAttackAnimation picks a new attackCombo (0 to 2) before it is used as
					// the enemy's knockback type, so the knockback matches the animation played.
					PlayAttackAnimation();
					enemy.GetComponentInChildren<AIBase>().knoubackType = (AIBase.KNOUCKBACK)(attackCombo);
					enemy.GetComponentInChildren<AIBase>().OnDead();
				}else{
					PlayFailAttackAnimation();
					attackCombo = 0;
				}
			}
			// The stored direction flips after each attack, so OnAttackAutoSide alternates sides.
			bLeftDirection = !bLeftDirection;
		}
	}
	
	void PlayAttackAnimation(){
		attackCombo = UnityEngine.Random.Range(0, 3);
		animator.Play ("cha_attack0"+ attackCombo, 0, 0f);
	}
	
	void PlayFailAttackAnimation(){
		animator.Play ("cha_fail_attack", 0, 0f);
		Util.GetAudioController().PlaySound(Util.GetAudioController().heroAttackFail);
		
	}
	
	public void OnAttackAutoSide(){
		OnAttack();
	}
	
	public void OnFastEndAttack()
	{
		// Only a successful hit ends the attack early. After a miss, status stays ATTACKING until
		// OnEndAttack.
		if(bHunt){
			status = Status.IDLE;
		}
	}

	public void OnEndAttack()
	{
		status = Status.IDLE;
	}
	
	public GameObject FindNearestTarget(bool bLeft)
	{
		//라글이 아닌 에너미 에이아이를 소유한 타겟을 찾구로 바뀜
		GameObject[] enemys = GameObject.FindGameObjectsWithTag(Tags.ENEMY);
		// Enemies 100 units or more from x = 0 are never chosen. On ties the first one found is
		// kept, and null is returned when no live enemy is on that side.
		float minX = 100.0f;
		GameObject targetObject = null;
		foreach(GameObject p in enemys)
		{
			AIBase ai = p.GetComponentInChildren<AIBase>();
			if(bLeft)
			{
				if(ai.left && ! ai.bDie)
				{
					float currentX = Mathf.Abs(p.transform.position.x);
					if(minX > currentX)
					{
						minX =currentX;
						targetObject = p;
					}
				}
			}else{
				if(! ai.left && !ai.bDie)
				{
					float currentX = Mathf.Abs(p.transform.position.x);
					if(minX > currentX)
					{
						minX =currentX;
						targetObject = p;
					}
				}
			}
		}
		
		return targetObject;
	}
	
	void OnTriggerEnter2D(Collider2D c){
		
		// Arrows, eagles and moles each kill with their own death animation and report the
		// attacker's side and emit log. Arrows are also destroyed, and eagles stop moving.
		if(c.tag == Tags.ARROW)
		{
			OnDead("cha_deadByAllow",c.GetComponent<Projectile>().bLeft, c.GetComponent<Projectile>().emitSequenceLog);
			Destroy(c.gameObject);
			
		}else if(c.tag == Tags.EAGLE)
		{
			OnDead("cha_dead01",c.GetComponent<AIBase>().left, c.GetComponent<AIBase>().emitSequenceLog);
			c.GetComponent<AIEagle>().stopMove = true;
		}
		else if(c.tag == Tags.MOLE)
		{
			OnDead("cha_deadBysword",c.GetComponent<AIBase>().left, c.GetComponent<AIBase>().emitSequenceLog);
		}
	}
	
	
	public void PlayRageAttack()
	{
		// RAGING blocks normal attacks and the death sequence until OnEndRageAttack restores IDLE.
		status = Status.RAGING;
		animator.Play("cha_rageSkill", 0, 0);
		Util.GetAudioController().PlaySound(Util.GetAudioController().heroRageAttack);
		
	}
	
	
	public void OnRageAttackHitPoint()
	{
		gameController.DieAllEnemy();
		
		// Kills every enemy, then sets the emitter delay to 2.5 and shakes the camera hard.
		FindObjectOfType<EmitController>().emitDelay = 2.5f;
		FindObjectOfType<Background>().backgroundShake.ShakeCamera(55.5f, 0.2f);
	}

	public void OnEndRageAttack()
	{
		status = Status.IDLE;
		// Resumes facing the side the emitter is currently set to.
		bLeftDirection = FindObjectOfType<EmitController>().bLeft;
		gameController.rageEffectObject.SetActive(false);
	}
/// <summary>
/// 스페쉘
/// </summary>
	public void PlaySpecialAnimation()
	{
		animator.Play("cha_special");
	}
	
	public void PlayGetCoinAnimation()
	{
		animator.Play("get_coin");
	}
	
	///////////////////////// anaimation envet ///////////////////
	
	public void AnimationEventStartRebirth()
	{
		// Invincibility covers the whole rebirth animation, while isPauseForDead is cleared
		// halfway, at AnimationEventMiddleRebirth.
		isInvincibility = true;
		isPauseForDead = true;
	}
	
	public void AnimationEventMiddleRebirth()
	{
				isPauseForDead = false;
	}
	
	public void AnimationEventEndRebirth()
	{
		isInvincibility = false;
	}
	
}
