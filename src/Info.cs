/*
 * Plain data holders for armor, car, gun and missile stats; BaseMenu receives them from MenuData
 * lookups and copies their fields into menu labels.
 */
using UnityEngine;

/// <summary>
/// Only name and desc are kept, and BaseMenu writes both straight into labels.
/// </summary>
public class ArmorInfo
{
	public string name;
	public string desc;

	public ArmorInfo (string name, string desc)
	{
		this.name = name;
		this.desc = desc;
	}
}

public class CarInfo
{
	public string name;
	public float speed;
	public float handling;
	public float durability;
	/// <summary>
	/// BaseMenu shows this value multiplied by 100 as the bullet count.
	/// </summary>
	public float bullet;

	public CarInfo(string name, float speed, float handling, float durability, float bullet)
	{
		this.name = name;
		this.speed = speed;
		this.handling = handling;
		this.durability = durability;
		this.bullet = bullet;
	}
}

public class GunInfo
{
	public string name;
	public float damage;
	public float fireRate;

	public GunInfo(string name, float damage, float fireRate)
	{
		this.name = name;
		this.damage = damage;
		this.fireRate = fireRate;
	}
}

public class MissileInfo
{
	public string name;
	public float damage;
	public float areaOfEffect;

	public MissileInfo(string name, float damage, float areaOfEffect)
	{
		this.name = name;
		this.damage = damage;
		this.areaOfEffect = areaOfEffect;
	}
}
