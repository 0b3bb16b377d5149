/*
 * Pool of player and enemy missiles. Start instantiates a fixed number of each missile prefab as
 * inactive children, with one list per type. A launch takes the first entry of its type's list,
 * adds it to liveMissiles, detaches it, places it at the launcher and starts it with the next
 * trail from a ring of six. FixedUpdate advances every live missile, and BackToBuffer or
 * BackToEnemyBuffer deactivates a missile and appends it to its list again, so entries rotate
 * first in, first out. Awake leaves one instance reachable through Instance, and two coroutines
 * scroll the texture offsets of shared materials.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissilePool : MonoBehaviour {

    public enum Type { SIMPLE, MULTI, BOMB, AGM, ROCKET, ENEMY_SIMPLE};

    /// <summary>
    /// These counts are the hard limit for each type; a launch finds an empty list and does
    /// nothing.
    /// </summary>
    private const int maxSimpleMissiles = 24;
    private const int maxMulti = 4;
    /// <summary>
    /// Trails are not tracked as free: the index wraps after six launches, so the seventh launch
    /// reuses trail 0.
    /// </summary>
    private const int maxTrails = 6;
    private const int maxRockets = 12;
    private const int maxAGM = 5;
    private const int maxBombs = 5;
    private const int maxEnemySimple = 10;

    static MissilePool instance;

    //This list stores the missiles alive in the scene.
    List<MissileController> liveMissiles;

    //Buffers
    List<MissileController> missiles;
    /// <summary>
    /// An inactive missile sits in its type's list; once launched it is only in liveMissiles until
    /// it is returned.
    /// </summary>
    List<MissileController> rockets;
    List<MissileController> AGMs;
    List<MissileController> bombs;
    List<MultiMissileController> multiMissiles;
    List<MissileTrail> trails;
    List<MissileControllerAI> enemySimple;

    /*Prefabs (Inspector)*/
    public GameObject simpleMissilePref;
    public GameObject multiPref;
    public GameObject rocketPref;
    public GameObject trailPref;
    public GameObject AGM_Pref;
    public GameObject bombPref;
    public GameObject enemySimplePref;

    int trailIndx;

    /// <summary>
    /// Taken from the first simple missile's flame renderer and the first trail's renderer, so
    /// offset changes reach every renderer sharing these materials.
    /// </summary>
    Material sharedMat;
    Material sharedTrailMat;

    //"Lazy" Update Rate:
    float interval = 0.05f;

    //=================================
    // Properties
    //=================================
    public static MissilePool Instance { get { return instance; } }


    //=================================
    // Monobehaviour
    //=================================
    void Awake() {
        // A second pool destroys its own object and leaves the instance to the first.
        if (instance != null) { Destroy(this.gameObject); return; }
        instance = this;
    }

    /// <summary>
    /// The lists stay null until Start runs, so a launch before then throws.
    /// </summary>
    void Start() {
        liveMissiles = new List<MissileController>();
        
        //Simple Missile setup
        missiles = new List<MissileController>();
        for (int i = 0; i < maxSimpleMissiles; i++) {
            var go = Instantiate(simpleMissilePref, transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            missiles.Add(go.GetComponent<MissileController>());
            go.SetActive(false);
        }

        // Needs at least one simple missile with a flameRenderer assigned.
        sharedMat = missiles[0].flameRenderer.sharedMaterial;
        


        //Rocket setup
        rockets = new List<MissileController>();
        for (int i = 0; i < maxRockets; i++) {
            var go = Instantiate(rocketPref, transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            rockets.Add(go.GetComponent<MissileController>());
            go.SetActive(false);
        }

        //Trail Setup
        trails = new List<MissileTrail>();
        // The counter is uint because MissileTrail takes a uint id; the trail constructor stops
        // the particle and parents the trail here instead of deactivating it.
        for (uint i = 0; i < maxTrails; i++) {
            var go = Instantiate(trailPref, transform.position, Quaternion.identity) as GameObject;
            trails.Add(new MissileTrail(i, go, transform));
        }
        trailIndx = 0;
        sharedTrailMat = trails[0].transf.GetComponent<Renderer>().sharedMaterial;

        //Multi Setup
        multiMissiles = new List<MultiMissileController>();
        for (int i = 0; i < maxMulti; i++) {
            var go = Instantiate(multiPref, transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            multiMissiles.Add(go.GetComponent<MultiMissileController>());
            go.SetActive(false);
        }

        //AGM Setup
        AGMs = new List<MissileController>();
        for (int i = 0; i < maxAGM; i++) {
            var go = Instantiate(AGM_Pref, transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            AGMs.Add(go.GetComponent<MissileController>());
            go.SetActive(false);
        }

        //Bomb Setup
        bombs = new List<MissileController>();
        for (int i = 0; i < maxBombs; i++) {
            var go = Instantiate(bombPref, transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            bombs.Add(go.GetComponent<MissileController>());
            go.SetActive(false);
        }

        //Enemy Simple Setup
        enemySimple = new List<MissileControllerAI>();
        for (int i = 0; i < maxEnemySimple; i++) {
            var go = Instantiate(enemySimplePref, transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            enemySimple.Add(go.GetComponent<MissileControllerAI>());
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Advances the live missiles by a fixed 0.05 s step, the same time it waits between passes.
    /// </summary>
    IEnumerator LazyUpdate() {
        while (true) {
            for(int i = liveMissiles.Count - 1; i >= 0; i--) {
                // Backwards, because missiles can return to the buffer during an update and shrink
                // the list.
                liveMissiles[i].OnUpdate(interval);
            }
            yield return new WaitForSeconds(interval);
        }
    }

    public void Disable() {
        // Unity stops calling FixedUpdate on a disabled behaviour, so the live missiles stop
        // advancing.
        enabled = false;
    }

    //Fixed Update instead of lazy.
    void FixedUpdate() {
        // Uses the same backward order as LazyUpdate; Time.deltaTime inside FixedUpdate returns
        // the fixed step.
        for (int i = liveMissiles.Count - 1; i >= 0; i--) {
            liveMissiles[i].OnUpdate(Time.deltaTime);
        }
    }

    /// <summary>
    /// The counter climbs 0.1 every 0.05 s and drops to 0 once it passes 1, so the diagonal offset
    /// cycles roughly every half second; the local interval hides the field.
    /// </summary>
    IEnumerator SharedMatAnim() {
        Vector2 offset = Vector2.one;
        float counter = 0;
        float interval = 0.05f;

        while (true) {
            yield return new WaitForSeconds(interval);
            counter += interval * 2;
            if (counter > 1.0f) counter = 0;

            offset.x = offset.y = counter;

            sharedMat.SetTextureOffset("_MainTex", offset);
        }
    }

    /// <summary>
    /// The counter climbs 0.03 every 0.01 s and resets after passing 1, about every 0.34 s;
    /// negating it scrolls the trail texture toward negative x while y stays 0.
    /// </summary>
    IEnumerator SharedTrailMatAnim() {
        Vector2 offset = Vector2.zero;
        float counter = 0;
        float interval = 0.01f;

        while (true) {
            yield return new WaitForSeconds(interval);
            counter += interval * 3;
            if (counter > 1.0f) counter = 0;

            offset.x = -counter;

            sharedTrailMat.SetTextureOffset("_MainTex", offset);
        }
    }

    /// <summary>
    /// Returned missiles are appended, and launches take index 0, so each list cycles in order. A
    /// MULTI missile must be a MultiMissileController or the cast throws. A type with no case here,
    /// such as ENEMY_SIMPLE, is deactivated and removed from liveMissiles without joining any list.
    /// </summary>
    public void BackToBuffer(MissileController missile) {
        liveMissiles.Remove(missile);
        missile.gameObject.SetActive(false);

        switch (missile.type) {
            case Type.SIMPLE: missiles.Add(missile);
                break;
            case Type.MULTI: multiMissiles.Add((MultiMissileController)missile);
                break;
            case Type.BOMB: bombs.Add(missile);
                break;
            case Type.AGM: AGMs.Add(missile);
                break;
            case Type.ROCKET: rockets.Add(missile);
                break;
        }

    }

    /// <summary>
    /// Enemy missiles share liveMissiles with player missiles, so FixedUpdate advances both.
    /// </summary>
    public void BackToEnemyBuffer(MissileControllerAI missile) {
        liveMissiles.Remove(missile);
        missile.gameObject.SetActive(false);

        switch (missile.type) {
            case Type.ENEMY_SIMPLE: enemySimple.Add(missile); break;
        }
    }


    public void PlayerLaunch(Type type, Transform launcher, Transform target, float speed) {
        // The sound plays before the availability check, so it also plays when nothing launches;
        // the legacy audio property needs an AudioSource on this object.
        audio.Play();
        MissileController missile = null;
        switch (type) {
            // ENEMY_SIMPLE has no case here and leaves missile null.
            case Type.SIMPLE: if (missiles.Count > 0) { 
                    missile = missiles[0]; 
                    missiles.RemoveAt(0); 
                } 
                break;
            case Type.MULTI: if (multiMissiles.Count > 0) {
                     missile = multiMissiles[0]; 
                    multiMissiles.RemoveAt(0);
                }
                break;
            case Type.BOMB: if (bombs.Count > 0) { 
                    missile = bombs[0]; 
                    bombs.RemoveAt(0);
                }
                break;
            case Type.AGM: if (AGMs.Count > 0) { 
                    missile = AGMs[0]; 
                    AGMs.RemoveAt(0); 
                }
                break;
            case Type.ROCKET: if (rockets.Count > 0) { 
                    missile = rockets[0]; 
                    rockets.RemoveAt(0); 
                } break;
        }



        if (missile == null) {
            return;
        }
        
        // The missile is added to liveMissiles before Launch, so the next FixedUpdate advances it.
        liveMissiles.Add(missile);

        Launch(missile, launcher, target, speed);

    }

    /// <summary>
    /// Uses the same placement and trail handoff as Launch, but takes from the enemy list and plays
    /// no sound.
    /// </summary>
    public void EnemyLaunch(Type type, Transform launcher, Transform target, float speed) {

        MissileControllerAI missile = null;
        switch (type) {
            case Type.ENEMY_SIMPLE: if(enemySimple.Count > 0) {
                missile = enemySimple[0];
                enemySimple.RemoveAt(0);
            } break;
        }

        if (missile == null) return;

        liveMissiles.Add(missile);
        //For Child AI
        var transf = missile.transf;
        transf.parent = null;
        transf.position = launcher.position;
        transf.rotation = launcher.rotation;
        missile.gameObject.SetActive(true);
        missile.Starter(target, trails[trailIndx], speed);
        trailIndx++;
        if (trailIndx >= maxTrails) trailIndx = 0;
    }



	void Launch (MissileController m, Transform launcher, Transform target, float speed) {

        var transf = m.transf;
        // Clearing the parent makes the missile move in world space, free of the pool object's
        // transform.
        transf.parent = null;

        transf.position = launcher.position;

        transf.rotation = launcher.rotation;
        m.gameObject.SetActive(true);
        m.Starter(target, trails[trailIndx], speed);
        // Advances the shared trail ring; EnemyLaunch uses the same index.
        trailIndx++;
        if (trailIndx >= maxTrails) trailIndx = 0;
        
	}
}
