/*
 * Keeps two pools of prebuilt bullets, one for enemies and one for the player, in a single
 * scene-wide instance. Pop takes a bullet from its queue, activates and detaches it, starts it at
 * the given pose and adds it to a shared live list. Push parks a bullet back under the pool and
 * queues it again. One coroutine ticks every live bullet on a fixed step rather than each frame.
 * DestroyBullets ends pooling, and bullets returned after that are destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmmoPool : MonoBehaviour
{
    public AudioClip[] ammoHitSnds;
    public int enemyBulletAmmount;
    public Transform enemyBulletPref;
    private Queue<BulletController> enemyCachedBullets;
    private Material enemSharedMat;

    public int playerBulletAmmount;
    public Transform playerBulletPref;
    private Queue<BulletController> playerCachedBullets;
    private Material playerSharedMat;

    private BulletController enemyBulletReady;
    private BulletController playerBulletReady;

    public int particleAmmount;
    private int particleIndex;
    private ParticleSystem[] particles;

    /// <summary>
    /// Holds the bullets of both sides that are out of the pool; this is the list LazyUpdate walks.
    /// </summary>
    private List<BulletController> liveBullets;

    static AmmoPool instance;
    public static AmmoPool Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // A second pool destroys its own object and leaves the static instance to the first.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        InstantiateEnemyAmmo();
        InstantiatePlayerAmmo();
        liveBullets = new List<BulletController>();      
    }

    void Start()
    {
        StartCoroutine("LazyUpdate");
    }

    IEnumerator LazyUpdate()
    {
        // On each call, bullets receive this fixed 0.05-second step, not the real time that passed
        // since the last call.
        float interval		= 0.05f;
        while(true)
        {
            for(int i=0; i<liveBullets.Count; i++)
            {
                liveBullets[i].OnUpdate(interval);
            }
            yield return new WaitForSeconds(interval);
        }
    }

    void InstantiateEnemyAmmo()
    {
        enemyCachedBullets = new Queue<BulletController>();
        Transform bullet = Instantiate(enemyBulletPref) as Transform;
        bullet.gameObject.SetActive(false);
        // Each pooled bullet is parented to the pool object and stays inactive until it is popped.
        for(int i = 0; i < enemyBulletAmmount; i++)
        {
            bullet = Instantiate(enemyBulletPref) as Transform;
            enemyCachedBullets.Enqueue(bullet.GetComponent<BulletController>());
            bullet.gameObject.transform.parent = transform;
            bullet.gameObject.SetActive(false);
        }
    }
    void InstantiatePlayerAmmo()
    {
        playerCachedBullets = new Queue<BulletController>();
        Transform bullet = Instantiate(playerBulletPref) as Transform;
        bullet.gameObject.SetActive(false);
		for(int i = 0; i < playerBulletAmmount; i++)
        {
            bullet = Instantiate(playerBulletPref) as Transform;
            playerCachedBullets.Enqueue(bullet.GetComponent<BulletController>());
            bullet.gameObject.transform.parent = transform;
            bullet.gameObject.SetActive(false);
        }
    }

    public void PopEnemyBullet(Vector3 pos, Quaternion rot)
    {
        // Only PushEnemyBullet refills the queue, so popping more than enemyBulletAmmount bullets
        // before any come back makes Dequeue throw.
        enemyBulletReady = enemyCachedBullets.Dequeue();
        enemyBulletReady.transform.gameObject.SetActive(true);
        // Unparenting lets the bullet move in world space, free of the pool's transform.
        enemyBulletReady.gameObject.transform.parent = null;
        enemyBulletReady.StartedAt(pos, rot);
        liveBullets.Add (enemyBulletReady);
    }

    public void PushEnemyBullet(BulletController bullet)
    {
        // Once DestroyBullets has run, the queues are empty and stay unused, so bullets coming
        // back are destroyed here instead, and no longer updated.
        if(!enabled)
        {
            liveBullets.Remove(bullet);
            Destroy(bullet.gameObject);
            return;
        }
        bullet.transform.parent = transform;
        bullet.transform.position = Vector3.zero;
        bullet.gameObject.SetActive(false);
        enemyCachedBullets.Enqueue(bullet);
        liveBullets.Remove(bullet);
    }

    public void PopPlayerBullet(Vector3 pos, Quaternion rot)
    {
        playerBulletReady = playerCachedBullets.Dequeue();
        playerBulletReady.transform.gameObject.SetActive(true);
        playerBulletReady.gameObject.transform.parent = null;
        playerBulletReady.StartedAt(pos, rot);
        liveBullets.Add (playerBulletReady);
    }

    public void PushPlayerBullet(BulletController bullet)
    {
        if(!enabled)
        {
            liveBullets.Remove(bullet);
            Destroy(bullet.gameObject);
            return;
        }
        bullet.transform.parent = transform;
        bullet.transform.position = Vector3.zero;
        bullet.gameObject.SetActive(false);
        playerCachedBullets.Enqueue(bullet);
        liveBullets.Remove(bullet);
    }

    public void DestroyBullets()
    {
        // The Push methods check this disabled state. The LazyUpdate coroutine keeps running,
        // because disabling a MonoBehaviour does not stop its coroutines, so bullets still live go
        // on being ticked until they come back.
        enabled = false;
        while(enemyCachedBullets.Count > 0)
        {
            Destroy(enemyCachedBullets.Dequeue().gameObject);
        }
        while(playerCachedBullets.Count > 0)
        {
            Destroy(playerCachedBullets.Dequeue().gameObject);
        }
    }

    public void PlayHitSound()
    {
        // Random.Range with ints excludes its upper bound, so any clip in ammoHitSnds can be
        // picked. The array must not be empty, and the object needs an AudioSource.
        audio.clip = ammoHitSnds[Random.Range(0, ammoHitSnds.Length)];
        audio.Play();
    }
}
