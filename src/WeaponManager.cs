/*
 * Scene-persistent singleton that holds the weapon ammo containers, numbers them by index, fills
 * in localized descriptions on request and counts elapsed time. LoadAmmo copies amounts in and
 * records them so Retry can restore them, so Retry needs LoadAmmo to have run first. Weapons
 * returns the live array, while WeaponsClone returns Clone copies with fresh descriptions.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour {
	private static WeaponManager instance;

	public CAmmoContainer[] weapons;
    private int[] startingAmnt;

	public float time;

	public static WeaponManager Instance{
        get{ return instance; }
    }

	public static CAmmoContainer[] Weapons {
		get {
			// The static accessors need an instance to have run Awake; before that they throw.
			return instance.weapons;
		}
	}
	public static CAmmoContainer[] WeaponsClone {
		get {
			return instance.CloneWeapons();
		}
	}

	void Awake ()
	{
        // A later copy destroys its own object, so only the first manager survives scene loads.
        if (instance != null){
            Destroy (this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad (this);
	}

	void Start ()
	{
		for (int i = 0; i < weapons.Length; i++) {
			weapons[i].id = i;
		}
	}

	public CAmmoContainer[] GetLocalizedAmmo(){
		for (int i = 0; i < weapons.Length; i++) {
			weapons[i].id = i;
			weapons[i].discription = Localization.GlobalStr(weapons[i].discTag);
		}

		return weapons;
	}
	
	void Update ()
	{
        // Adds scaled frame time for as long as this object updates; nothing shown here resets it.
        time += Time.deltaTime;
	}

    public void LoadAmmo(CAmmoContainer[] ammo){
        // The loop is bounded by weapons.Length, so an ammo array shorter than weapons throws.
        startingAmnt = new int[weapons.Length];
        for (int i = 0; i < weapons.Length; i++) {
            weapons[i].amount = ammo[i].amount;
            startingAmnt[i] = weapons[i].amount;
        }
    }

    public void Retry(){
        for (int i = 0; i < weapons.Length; i++) {
            weapons[i].amount = startingAmnt[i];
        }
    }

	private CAmmoContainer[] CloneWeapons (){
		CAmmoContainer[] clone = new CAmmoContainer[weapons.Length];

		for (int i = 0; i < weapons.Length; i++) {
			// Descriptions are set on the originals before cloning, so both carry the current
			// language.
			weapons[i].discription = Localization.GlobalStr(weapons[i].discTag);
			clone[i] = weapons[i].Clone();
		}

		return clone;
	}
}
