/*
 * Builds one Gun entry per gun index, sized by MenuData.NUMBER_GUNS; each Gun takes its index as
 * id, starts with zero bullets and is not bought.
 */
using UnityEngine;

public class GunData
{
    public Gun[] guns;

    public GunData()
    {
        guns = new Gun[MenuData.NUMBER_GUNS];
        for (int i = 0; i < guns.Length; i++ )
	    {
            guns[i] = new Gun(i,0);    
	    }
        
    }

public class Gun
    {
        public int id;
        public int bullet;
        public bool isBought;

        public Gun(int id, int bullet)
        {
            this.id = id;
            this.bullet = bullet;
            this.isBought = false;
        }
    }
}
