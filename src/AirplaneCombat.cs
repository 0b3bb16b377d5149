/*
 * Runs the player's weapons as a single-instance component. It holds the ammo list from
 * WeaponManager, selects the current ammo and fires through MissilePool. Start takes the launch
 * points from PlaneManager's plane, so that manager and its plane must exist first. NextAmmo and
 * PrevAmmo move ammoId past empty slots and switch LockTarget between single and multi lock. Shoot
 * checks ammo and cooldown, then FireMissile launches from the launch points in turn. The keyboard
 * keys in Update reach the same methods.
 */
using UnityEngine;
using System.Collections;

public class AirplaneCombat : MonoBehaviour 
{
    private static AirplaneCombat instance;

    public CAmmoContainer[] missiles;
    public float delay;
    public AudioClip switchAmmo;
    public AudioClip noAmmo;

    /// <summary>
    /// Index of the next launch point; it advances after each launch and wraps to 0, so launches
    /// alternate between points.
    /// </summary>
    private int mPosId;
    private int ammoId;
    private AudioSource weaponAudio;
    private MissileController lastCameraMissile;
    private Transform[] mPositions;
    private LockTarget lockTarget;
    private MissilePool missilePool;
    
    private Touch missileTouch;
    private Touch ammoChangeTouch;
    private Rect missileArea;
    private Rect ammoChangeArea;

    /// <summary>
    /// True from CoolDown until the CoolingDown coroutine finishes; while it is set, Shoot refuses
    /// to fire.
    /// </summary>
    private bool coolDown;

    public static AirplaneCombat Instance 
    {
        get{ return instance; }
    }

    public CAmmoContainer CurrentMissile
    {
        get { return missiles[ammoId]; }
    }
    
    public int CurrentMissileID
    {
        get { return ammoId; }
    }
    void Awake () 
    {
		if(Instance != null)
		{
			// Any later copy destroys its own object and leaves the first instance in place.
			Destroy(gameObject);
			return;
		}
        instance = this;
	}
    void Start()
    {
        lockTarget = LockTarget.Instance;
        // Expects a child named "Sounds" that carries an AudioSource.
        weaponAudio = transform.Find("Sounds").GetComponent<AudioSource>();
        if (!StateKeeper.Instance.SoundOn) weaponAudio.mute = true;
        // Replaces any array assigned in the inspector with WeaponManager's list.
        missiles = WeaponManager.Weapons;
        mPositions = PlaneManager.Instance.Airplane.missileLaunchPos;
        missilePool = MissilePool.Instance;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Q))
        {
            for (int i = 0; i < missiles.Length; ++i)
            {
                // The Q key refills every ammo type to 20.
                missiles[i].amount = 20;
            }
        }
        if (Input.GetKeyUp(KeyCode.F))
        {
            Shoot();
        }
        if (Input.GetKeyUp(KeyCode.Comma))
        {
            NextAmmo();
        }
    }

    public void NextAmmo()
    {
        weaponAudio.clip = switchAmmo;
        weaponAudio.Play();
        // Locks are cleared because the new ammo may use a different lock mode.
        lockTarget.ClearTargets();
        ammoId += 1;
        if (ammoId >= missiles.Length)
            ammoId = 0;
        int counter = 0;
        // Skips empty slots, with counter limiting the search to one lap. For example, with
        // amounts {5, 0, 0} and ammoId 0, it steps to 1, then 2, then wraps to 0 and stops with
        // counter 2.
        while (counter < missiles.Length && missiles[ammoId].amount == 0) 
        {
            ammoId += 1;
            if (ammoId >= missiles.Length)
            {
                ammoId = 0;
            }
            counter += 1;
        }
        // If every slot is empty, selection falls back to slot 0.
        if (counter >= missiles.Length)
            ammoId = 0;
        if (missiles[ammoId].isMulti)
        {
            lockTarget.SetMultiTarget();
        }
        else
        {
            lockTarget.SetSingleTarget();
        }

    }

    /// <summary>
    /// Mirrors NextAmmo, searching backward and wrapping to the last slot.
    /// </summary>
    public void PrevAmmo()
    {
        weaponAudio.clip = switchAmmo;
        weaponAudio.Play();
        lockTarget.ClearTargets();
        ammoId -= 1;
        if (ammoId < 0)
            ammoId = missiles.Length - 1;
        int counter = 0;
        while (counter < missiles.Length && missiles[ammoId].amount == 0)
        {
            ammoId -= 1;
            if (ammoId < 0)
                ammoId = missiles.Length - 1;
            counter += 1;
        }
        if (counter >= missiles.Length)
            ammoId = 0;
        if (missiles[ammoId].isMulti)
        {
            lockTarget.SetMultiTarget();
        }
        else
        {
            lockTarget.SetSingleTarget();
        }
    }

    public void Shoot()
    {
        // The noAmmo sound plays both when the slot is empty and while cooldown is active.
        if (CurrentMissile.amount <= 0||coolDown) 
        {
            weaponAudio.clip = noAmmo;
            weaponAudio.Play();
            return;
        }
        CAmmoContainer cAmmo = CurrentMissile;
        // The amount is reduced before launching; CurrentMissile returns the same container, so
        // the change is kept.
        cAmmo.amount--;

        if (cAmmo.cooldown > 0)
        {
            CoolDown(cAmmo.cooldown);
        }

        if (cAmmo.type == AmmoType.UNGUIDED_MISSILE)
            FireMissile(null);
        else
            FireMissile(lockTarget.NearestTarget());
       
    }

    private void CoolDown(float t)
    {
        coolDown = true;
        ScreenInput.Instance.MissileCooldowm(t);
        // Started by name, so the coroutine must keep the name CoolingDown. ScreenInput is told
        // the same duration for display.
        StartCoroutine("CoolingDown",t);
    }

    private IEnumerator CoolingDown(float t)
    {
        yield return new WaitForSeconds(t);
        coolDown = false;
    }

    void FireMissile(GameObject tgt) 
    {
        MissilePool.Type missileType = MissilePool.Type.SIMPLE;
        Transform tgtTrans = null;

        if (tgt)
        {
            tgtTrans = tgt.transform;
        }

        // The pool type comes from the slot position, not from the ammo's type: 0 SIMPLE, 1 MULTI,
        // 2 BOMB, 3 AGM, 4 ROCKET, and any other slot SIMPLE. WeaponManager's order must match
        // this.
        switch (ammoId)
        {
            case 0:
                missileType = MissilePool.Type.SIMPLE;
                break;
            case 1:
                missileType = MissilePool.Type.MULTI;
                break;
            case 2:
                missileType = MissilePool.Type.BOMB;
                break;
            case 3:
                missileType = MissilePool.Type.AGM;
                break;
            case 4:
                missileType = MissilePool.Type.ROCKET;
                break;
            default:
                break;
        }

        // The missile inherits the plane's current speed.
        missilePool.PlayerLaunch(missileType, mPositions[mPosId], tgtTrans,AirplaneMotion.Instance.Speed);

        mPosId++;
        if (mPosId >= mPositions.Length)
            mPosId = 0;
    }

    void FireMissile()
    {
        Transform missileTransform;
        // The cast yields null if the prefab is not a Transform, and the check below skips setup
        // in that case.
        missileTransform = Instantiate(CurrentMissile.prefab, mPositions[mPosId].position, transform.rotation) as Transform;
        mPosId++;
        if (mPosId >= mPositions.Length)
            mPosId = 0;
        if (missileTransform)
        {
            MissileController missileController = missileTransform.GetComponent<MissileController>();
            if(missileController !=null)
            {
                missileController.Owner = gameObject;
                missileController.Starter(null,AirplaneMotion.Instance.Speed);
            }
        }
    }

    
}
