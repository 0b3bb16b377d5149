/*
 * Holds one aircraft's tunable stats and part references, and drives its visible parts at runtime.
 * Awake spawns a hidden cockpit under the plane, and Start hides the vapor trails and cannon
 * points. Once StartUpdateParts succeeds, FixedUpdate turns the elevator, ailerons and rudders
 * from MoverController's pitch and yaw on each physics step. ToString and ToPairString format the
 * same stats for the hangar. CheckRequisites gates the plane behind missions that Player has
 * completed. StartUpdateParts sets updateParts and the two direction fields together, and
 * FixedUpdate reads them.
 */
using System;
using UnityEngine;

    [Serializable]
    public class Airplane : MonoBehaviour
    {
		public enum Generation { FIRST, SECOND, THIRD};
        public int id;
        public string pName; //plane name
        public Generation generation;
        public bool isAvailable;
        public float agility;
        public float speed;
        public float boostSpeed;
        public float boostTime;
        public float boostCooldown;
        public float defense;
        public float price;
        public GameObject body;
        public Transform aileronR;
        public Transform aileronL;
        public Transform rudder;
        public Transform rudder2;
        public Transform elevator;
		public bool invertElevator;
		public bool invertAileron;
		public FlameExaustor flameExaustor;
		public GameObject LeftTrail;
        public GameObject RightTrail;
		public Transform[] missileLaunchPos;
        public Transform[] cannonPos;
		
		[HideInInspector]
		public Cockpit cockpit;
		public GameObject cockpitPref;
		 
		public int[] ammoLimit;
		
		public bool animOnBoost = false;
		public string startAnimName;
		public string endAnimName;
		public GameObject animObj;

        public GameObject landingGearsPref;

        /// <summary>
        /// Stays false until StartUpdateParts finds all four required surfaces, so FixedUpdate
        /// never rotates a missing transform.
        /// </summary>
        private bool updateParts = false;
        
        

        /// <summary>
        /// Mission ids that must all be completed; PlaneManager.LoadPack overwrites this on the
        /// prefab with the pack's requisites.
        /// </summary>
        public int[] missionPreRequisite;

        public AirplaneInfo airplaneInfo;

        public int[] MissionPreRequisite
        {
            get { return missionPreRequisite; }
        }

		public override string ToString()
		{
			// Mean of ammoLimit, truncated to int for display; for example, limits {10, 20, 5}
			// give 35 / 3 = 11.67, shown as 11.
			float ammoAverage = 0;
			for(var i = 0; i < ammoLimit.Length; ++i) {
			    ammoAverage += ammoLimit[i];
			}
			ammoAverage /= ammoLimit.Length;
			// Top speed is boostSpeed divided by 350, shown as Mach with two decimals (boostSpeed
			// 700 gives "Mach 2.00"); cruise speed is shown raw.
			return string.Format("{0}: {1}\n{2}:     Mach {3}\n{4}: {5}\n{6}:            {7}\n{8}:         {9}\n{10}:        {11}",
                Localization.GlobalStr("HANG_NAME") ,pName,
                Localization.GlobalStr("HANG_TOP_SPD"), (this.boostSpeed/350).ToString("0.00"),
                Localization.GlobalStr("HANG_CRS_SPD"), speed,
                Localization.GlobalStr("HANG_AGILITY"), agility,
                Localization.GlobalStr("HANG_DEFF"), defense,
                Localization.GlobalStr("HANG_WPN"), (int)ammoAverage);
		}

        /// <summary>
        /// Returns the labels in s[0] and the values in s[1], newline-separated in the same order,
        /// so two side-by-side text columns line up row by row.
        /// </summary>
        public string[] ToPairString()
        {
            float ammoAverage = 0;
            for (var i = 0; i < ammoLimit.Length; ++i)
            {
                ammoAverage += ammoLimit[i];
            }
            ammoAverage /= ammoLimit.Length;
            string[] s = new string[2];
            s[0] = Localization.GlobalStr("HANG_NAME") + ":\n";
            s[0] += Localization.GlobalStr("HANG_TOP_SPD") + ":\n";
            s[0] += Localization.GlobalStr("HANG_CRS_SPD") + ":\n";
            s[0] += Localization.GlobalStr("HANG_AGILITY") + ":\n";
            s[0] += Localization.GlobalStr("HANG_DEFF") + ":\n";
            s[0] += Localization.GlobalStr("HANG_WPN") + ":";

            s[1] = pName
                + "\nMach " + (this.boostSpeed / 350).ToString("0.00")
                + "\n" + speed
                + "\n" + agility
                + "\n" + defense
                + "\n" + (int)ammoAverage;
            return s;
        }

        public string Description {
            get{ return Localization.AirpStr(pName);}
        }

        void Awake()
        {
            if (cockpitPref != null)
            {
                // The copy is parented to this plane and hidden; Cockpit.SetCam activates it
                // later.
                GameObject cockpitGO = Instantiate(cockpitPref, Vector3.zero, Quaternion.identity) as GameObject;
                Transform cockpitTransf = cockpitGO.transform;
                cockpit = cockpitGO.GetComponent<Cockpit>();

                cockpitTransf.parent = transform;
                // The prefab's own world pose is reused as the local offset from the plane.
                cockpitTransf.localPosition = cockpitPref.transform.position;
                cockpitTransf.localRotation = cockpitPref.transform.rotation;

                cockpitGO.gameObject.SetActive(false);
            }
        }
		
        void Start()
        {
			TrailOff();
            // Cannon points start inactive.
            for (int i = 0; i < cannonPos.Length; i++)
                cannonPos[i].gameObject.SetActive(false);
        }

	    void FixedUpdate () {
	        if (updateParts)
	        {
                // Each surface deflects 30 degrees per unit of input; for example, pitch 0.5 turns
                // the elevator 15 degrees about X, with the sign flipped when invertElevator is
                // set.
                elevator.localEulerAngles = elevatorDirection * Vector3.right * MoverController.Instance.Pitch * 30;
                aileronL.localEulerAngles = aileronDirection * Vector3.right * MoverController.Instance.Yaw * 30;
	            // The right aileron uses the opposite axis to the left one, so yaw tilts them in
	            // opposite directions.
	            aileronR.localEulerAngles = aileronDirection *  -Vector3.right * MoverController.Instance.Yaw * 30;
                rudder.localEulerAngles = -Vector3.up * MoverController.Instance.Yaw * 30;
                // The second rudder is optional and follows the first.
                if (rudder2 != null)
                    rudder2.localEulerAngles = -Vector3.up * MoverController.Instance.Yaw * 30;
	        }
	    }

        /// <summary>
        /// Start the boost flame
        /// </summary>
		public void StartBoost(){
			flameExaustor.StartEngine();
			if(animOnBoost){
				// When animOnBoost is set, animObj needs a legacy Animation component; CrossFade
				// blends to the clip over one second.
				animObj.animation.CrossFade(startAnimName,1);	
			}
		}
		
        /// <summary>
        /// Stop the boost flame
        /// </summary>
		public void EndBoost(){
			flameExaustor.StopEngine();
			if(animOnBoost){
				animObj.animation.CrossFade(endAnimName,1);
			}
		}

        /// <summary>
        /// Set the vapor trails of the elevators
        /// </summary>
        public void TrailOn()
        {
            LeftTrail.SetActive(true);
            RightTrail.SetActive(true);
        }
        /// <summary>
        /// Turn off the vapor trails of the elevators
        /// </summary>
        public void TrailOff()
        {
            LeftTrail.SetActive(false);
            RightTrail.SetActive(false);       
        }

        /// <summary>
        /// update control surfaces
        /// </summary>
        public void StartUpdateParts()
        {
            // All four transforms must be assigned, or the surfaces are never animated.
            if (aileronL && aileronR && elevator && rudder)
            {
                updateParts = true;
                elevatorDirection = invertElevator ? -1 : 1;
                aileronDirection = invertAileron ? -1 : 1;
            }
        }

        /// <summary>
        /// Returns the surfaces to rest. updateParts is left as it is, so FixedUpdate keeps
        /// rotating them if it was already on.
        /// </summary>
        public void ResetAnimatedParts()
        {
			
			elevator.localRotation = Quaternion.identity;
			aileronL.localRotation = Quaternion.identity;
			aileronR.localRotation = Quaternion.identity;
			rudder.localRotation = Quaternion.identity;
			if(rudder2) rudder2.localRotation = Quaternion.identity;
			
			
        }

        public void ShowLangindGears()
        {
            if(landingGearsPref == null)return;

            // Each call adds another copy under body; no earlier copy is removed.
            GameObject landingGear = Instantiate(landingGearsPref) as GameObject;
            landingGear.transform.parent = body.transform;
            landingGear.transform.localPosition = landingGearsPref.transform.localPosition;
            landingGear.transform.localRotation = landingGearsPref.transform.localRotation;
        }


        #region Getters and Setters

        /// <summary>
        /// Returns true when there are no prerequisites or when isAvailable is false; otherwise it
        /// ANDs Player.IsMissionCompleted over every id. For example, {3, 7} with only 3 done gives
        /// false. After the first false, the &amp;&amp; skips the remaining calls.
        /// </summary>
        public bool CheckRequisites()
        {
            if (MissionPreRequisite == null || MissionPreRequisite.Length == 0|| !isAvailable)
            {
                return true;
            }
            bool toReturn = true;
            for (int i = 0; i < MissionPreRequisite.Length; ++i)
            {
                toReturn = toReturn && Player.Instance.IsMissionCompleted(MissionPreRequisite[i]);
            }
            return toReturn;
        }

        #endregion

        #region Members
		/// <summary>
		/// Set to -1 or 1 by StartUpdateParts and 0 before that, which would zero the elevator and
		/// aileron angles.
		/// </summary>
		private int elevatorDirection;
		private int aileronDirection;
		#endregion

    }
