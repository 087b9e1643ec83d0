/*
 * Holds the GameObj that deals damage and the damage amount; set overwrites both.
 */
using UnityEngine;

public sealed class DamageObj
{
	public DamageObj()
	{
	}

	public void set(GameObj damager, float amount)
	{
		this.damager = damager;
		this.amount = amount;
	}

	private GameObj damager;
	private float amount;
}
