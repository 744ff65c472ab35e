using UnityEngine;

public class AI_B_Dead : AI_Behaviour
{
	public CharacterEvents characterEvents;
	public new Animation animations;
	public string[] deathAnimations;
	bool dead;
	string currentAnimation;

	void Awake()
	{
		// Subscribed in Awake, so a death that happens before Start is still caught.
		characterEvents.deathEvent.Subscribe(OnDeath);
	}

	void OnDeath(DamageInfo info)
	{
		// One clip is picked per death and is then blended every frame.
		currentAnimation = deathAnimations.PickRandom();
		// Layer 1 holds the death pose over the movement clips playing on layer 0.
		animations[currentAnimation].layer = 1;
		dead = true;
	}

	public override bool IsValid()
	{
		return dead;
	}

	public override void Behave()
	{
		base.Behave();
		animations.Blend(currentAnimation, 1f);
	}
}
