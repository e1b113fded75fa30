/*
 * An enemy keeps a lives total that projectile hits subtract from. When the total drops to zero or
 * below, it shows a reward text at its position and adds its reward to the score. It then either
 * breaks apart through an attached Explosible or is destroyed outright.
 */
using UnityEngine;

public class Enemy : Spawnable
{
    #region variables
	public float lifes;
	public int reward;
	public GameObject rewardText;
    
	private Explosible explosible;
    #endregion
	
	#region overrides
	protected override void Awake()
	{
		explosible = GetComponent<Explosible>();
		base.Awake();
	}
    #endregion
    
	#region Attack
	
	public void reduceLifes(float damage)
	{
		lifes -= damage;	
		if(lifes <= 0)
		{
			// The rewardText prefab must carry a Reward component, because the reward value is
			// written into it as text.
			Reward text = (Instantiate(rewardText, transform.position, transform.rotation) as GameObject).GetComponent<Reward>();
			text.setText(reward.ToString());
			StatusController.increaseCurrentScore(reward);
			if(explosible)
			{
				explosible.Explode();
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
	}
	#endregion
    
    #region Collisions

	void OnTriggerEnter2D(Collider2D collider)
	{
		// Layer 10 is the projectile layer, and a collider there is expected to have a Projectile
		// component that supplies the damage.
		if(collider.gameObject.layer == 10)//Projectiles
		{
			Projectile projectile = collider.gameObject.GetComponent<Projectile>();
			reduceLifes(projectile.damage);
		}
	}
    #endregion
}
