/*
 * A serializable record describing one kind of ammunition: its store data, stock counts, targeting
 * and cooldown. Two properties sort the stock into bands against maxAmount, and Clone copies most
 * of the fields.
 */
using UnityEngine;

[System.Serializable]
public class CAmmoContainer
{
	public int id;
	
	public string aName;
	public string discription;
	public string discTag;
	
	public Transform prefab;
	
	public int amount;
	public int maxAmount;
	public int hitableAmount;
	
	public TargetType targetType;
	
	public AmmoType type;
	
	public int price;
	

    public float cooldown;
	
	public Texture2D storeTexture;
	
	public bool usesCamera;
	
	public bool isMulti=false;

    public bool IsAmmoEnough
    {
        get
        {
            // The division is in floating point. With maxAmount 5 the threshold is 2.5, so 3
            // counts as enough.
            return amount >= maxAmount / 2f;
        }
    }

    public bool IsAmmoExhausing
    {
        get
        {
            // This is true between a quarter and half of the maximum. With maxAmount 8 that means
            // amounts 2 and 3.
            return amount < maxAmount / 2f && amount >= maxAmount / 4f;
        }
    }
	
	public CAmmoContainer Clone()
	{
		// prefab, discTag, cooldown and isMulti are not copied, so the clone has null, 0 and false
		// for them.
		return new CAmmoContainer 
		{id=id,
			aName=aName,
			discription=discription,
			amount=amount,
			maxAmount=maxAmount,
			hitableAmount=hitableAmount,
			targetType=targetType,
			type=type,
			price=price,
			storeTexture=storeTexture,
			usesCamera=usesCamera
		};
			
	}
	
}
