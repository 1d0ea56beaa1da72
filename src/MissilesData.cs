/*
 * Builds one Missile entry per missile index, sized by MenuData.NUMBER_MISSILES; each Missile
 * takes its index as id and starts with a count of zero.
 */
using UnityEngine;

public class MissilesData
{
    public Missile[] missiles;

    public MissilesData()
    {
        missiles = new Missile[MenuData.NUMBER_MISSILES];
        for (int i = 0; i < missiles.Length; i++ )
	    {
            missiles[i] = new Missile(i,0);    
	    }
        
    }

    public  class Missile
    {
        public int id;
        public int number;

        public Missile(int id, int number)
        {
            this.id = id;
            this.number = number;
        }
    }
}
