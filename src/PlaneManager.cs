/*
 * Keeps a single-instance registry of airplane prefabs, loaded from an AirplanePack at Awake, plus
 * the player's spawned plane. LoadPack fills airplanes and airplanesInfos at matching indexes and
 * writes each pack entry's requisites onto the prefab's Airplane. The Airplane property spawns the
 * plane on first read, using planeIndex in editor debug and Player's chosen index otherwise.
 * Instantiate(int) stores that spawned plane. Most lookups turn a plane id into a list index
 * through CheckIDExists.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaneManager : MonoBehaviour
{
    private static PlaneManager instance;
    /// <summary>
    /// The spawned player plane, set by Instantiate(int).
    /// </summary>
    private Airplane airplane;
     
    #region Members
    public List<GameObject> airplanes;
    public AirplanePack pack;
    public AirplaneInfo[] airplanesInfos;
	
	public bool debug = false;
	public int planeIndex = 0;
    #endregion

    #region Getters and Setters

    public static PlaneManager Instance
    {
        get { return instance; }
    }
    public Airplane Airplane
    {
        get
        {
            // If the id is not found, Instantiate returns null, airplane stays null, and this
            // returns null.
            if (airplane == null)
			{
                if (debug && Application.isEditor)
                {
                    Instantiate(planeIndex);
                }
                else
                {
                    Instantiate(Player.Instance.PlaneIndex);
                }
				
			}
            return airplane;
        }
    }
    public List<GameObject> Airplanes
    {
        get { return airplanes; }
    }
    #endregion

    void Awake()
    {
		// A second manager destroys its object and leaves the instance and its pack alone.
		if(Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
        LoadPack();
        
    }

    void LoadPack()
    {
        PlaneContainer[] containers = pack.getAirplanes();
        airplanesInfos = new AirplaneInfo[containers.Length];
        airplanes = new List<GameObject>();
        
        for(int i = 0; i< containers.Length; ++i)
        {
            Airplane plane = containers[i].airplane;
			airplanesInfos[i] = plane.airplaneInfo;
            // Written onto the prefab, so every later copy carries these requisites.
            plane.missionPreRequisite = containers[i].requisites;
            airplanes.Add(plane.gameObject);
        }
    }

    public GameObject Instantiate(int id)
    {
		Debug.Log(id);
        int index = CheckIDExists(id);
        if (index < 0)
        {
            Debug.LogError("AirplaneID dont exist :" + id);
            return null;
        }
        GameObject toReturn;
        // Placed at the manager's position plus the prefab's own position as an offset, then
        // parented under the manager.
        toReturn = Instantiate(Airplanes[index], transform.position + Airplanes[index].transform.position, transform.rotation) as GameObject;
        toReturn.transform.parent = transform;
        airplane = toReturn.GetComponent<Airplane>();
        // The instance's id is replaced by the list index; for example, prefab id 7 at index 2
        // becomes 2. AdjustedVectorPos relies on this.
        airplane.id = index;
        return toReturn;
    }


    public Airplane InstantiateComp(int id)
    {
        int index = CheckIDExists(id);
        if (index < 0)
        {
            Debug.LogError("AirplaneID dont exist :" + id);
            return null;
        }
        GameObject toReturn;
        // This copy is neither parented nor stored in airplane.
        toReturn = Instantiate(Airplanes[index]) as GameObject;
        return toReturn.GetComponent<Airplane>();
    }

    /// <summary>
    /// Linear search for the first prefab whose Airplane.id equals id. It returns -1 when there is
    /// no match or the prefab has no Airplane component.
    /// </summary>
    public int CheckIDExists(int id)
    {
        int i;
        Airplane prefab;
        for (i = 0; i < Airplanes.Count; i++)
        {
            prefab = Airplanes[i].GetComponent<Airplane>();
            if (prefab != null && prefab.id == id)
                return i;
        }
        return -1;
    }

    public Airplane[] GetAirplanesComp()
    {
        Airplane[] toReturn = new Airplane[Airplanes.Count];
        for (int i = 0; i < Airplanes.Count; i++)
        {
            toReturn[i] = Airplanes[i].GetComponent<Airplane>();
        }
        return toReturn;

    }

    public Airplane GetAirplaneComp(int id)
    {
        int index = CheckIDExists(id);
        if (index == -1)
        {
            return null;
        }
        else
        {
            return (Airplanes[index].GetComponent<Airplane>());
        }
    }

    public bool IsIDValid(int id)
    {
        // Checks the list index range, not prefab ids, so it differs from CheckIDExists when ids
        // are not 0 to Count - 1.
        if (id >= 0 && id < Airplanes.Count)
        {
            return true;
        }
        return false;
    }

    public GameObject GetAirplaneObjByID(int id)
    {
        int index = CheckIDExists(id);
        if (index < 0)
        {
            Debug.LogError("Invalid Airplane ID: " + id);
            return null;
        }
        return Airplanes[index];
    }

    public Vector3 AdjustedVectorPos()
    {
        // Returns the prefab offset used when spawning; the plane must already be spawned.
        return Airplanes[airplane.id].transform.position;
    }

    #region Mission PreRequisites

    /// <summary>
    /// Takes a list index, not an id. An unavailable plane gives false; otherwise the result is
    /// true when the requisites are met or CheatPlanes is set.
    /// </summary>
    public bool CheckRequisites(int indx)
    {
        Airplane plane = Airplanes[indx].GetComponent<Airplane>();
        if(plane == null)
        {
            return false;
        }
        if (!plane.isAvailable)
        {
            return false;
        }
 
        if (plane.CheckRequisites()||StateKeeper.Instance.CheatPlanes)
        {
            return true;
        }
        return false;
    }

    public bool CheckRequisitesNoNull(int indx)
    {
        Airplane plane = Airplanes[indx].GetComponent<Airplane>();
        // True only when the plane has prerequisites and all of them are completed. For example,
        // {2} completed gives true, and an empty list gives false.
        if (!plane.CheckRequisites())
        {
            return false;
        }
        if(plane.MissionPreRequisite == null|| plane.MissionPreRequisite.Length == 0)
        {
            return false;
        }
        return true;
    }
    #endregion

}
