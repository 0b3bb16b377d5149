/*
 * Runs the hangar's weapon shop screen, with one kept instance. Start builds all sprites, five
 * weapon buttons and their texts once and leaves them hidden; ShowStore replaces the ammo array
 * and fades everything in. Touching a weapon button shows its model and texts and raises that
 * button. Holding add or remove buys or sells one unit at a time against Player.Instance.Score,
 * and BuyAll buys in passes. Back or Escape hands the edited ammo to Hangar.AddAmmo and fades out
 * before the hangar is told to resume; all paths read and change the shared weapons array.
 */
using UnityEngine;
using System.Collections;

public class WeaponsStore : MonoBehaviour {
		/// <summary>
		/// CLOSED until ShowStore sets SELLING; Update only handles Escape while SELLING.
		/// </summary>
		private enum StoreState {
				CLOSED,
				SELLING
		}

		// STATIC
		private static WeaponsStore instance;

		// STATES
		private StoreState state;

		// CAMERA
		public Camera storeCam;

		// BUTTONS ATTRIBUTES
		public Rect planeIcnProp;
		/// <summary>
		/// Pixel rect of the weapon button row. Its height is each button's side, and its width is
		/// shared between the buttons and the gaps.
		/// </summary>
		private Rect planeIcnRct;
		public int numButtns;
		public float btnSpacing;
		public Rect weaponAreaProp;
		private Rect weaponAreaRct;
		public Rect weaponBGProp;
		private Rect weaponBGRct;
		public Rect wpnAddProp;
		private Rect wpnAddRct;
		public Rect wpnRmvProp;
		private Rect wpnRmvRct;
		public Rect infAmntProp;
		private Rect infAmntRct;
		public Rect btnAmntProp;
		private Rect btnAmntRct;
		private float btnAmntX;
		public Rect backProp;
		private Rect backRct;
		/// <summary>
		/// One model per weapon index; SelectedWeapon activates the chosen one and deactivates the
		/// previous one, so it needs an entry for each button index 0 to 4.
		/// </summary>
		public GameObject[] wpnMdls;

		// MODAL ATTRIBUTES
		public Rect descriptProp;
		public Rect descriptTextProp;
		private Rect descriptRct;
		public Rect infoProp;
		private Rect infoRct;

		// LOCALIZATION ATTRIBUTES
		public Rect priceProp;
		public Rect priceTxtProp;
		public Rect amntProp;
		public Rect wpnNameProp;
		private Rect wpnNameRct;
		private Rect centerMsgRct;
		private Rect centerArrowRct;
		public Rect buyAllProp;
		private Rect buyAllRct;

		// BUILD PATTERN
		private float spacing;
		private Rect btnSize;

		// STORE STATS
		public int[] autoBuyAmmount;
		private int index;
		/// <summary>
		/// Index into weapons, wpnButtons, wpnTexts and wpnMdls for the weapon shown in the detail
		/// texts.
		/// </summary>
		private int selectedIndx;
		private bool hasBrougth;
		private bool showStats;

		// EDITOR FIELDS
		public AudioClip buyAllSnd;

		// TOOLKIT
		public UIToolkit textToolkit;
		public UIToolkit hangarIcons;

		// TEXT INSTANCES
		private UITextInstance infoTxt;
		private UITextInstance amntTxt;
		private UITextInstance wpnNameTxt;
		private UITextInstance priceTxt;
		private UITextInstance addTxt;
		private UITextInstance removeTxt;

		// BACKGROUND
		private UISprite weaponBG;
		private UISprite descriptionBG;
		private UISprite priceBG;

		// TOUCHABLES
		private UIButton wpnAddBtn;
		private UIButton wpnRmvBtn;

		// BUTTON LIST
		private UIButton missileBtn;
		private UIButton multiMissileBtn;
		private UIButton bombBtn;
		private UIButton agmBtn;
		private int currentBtnIdx;
		/// <summary>
		/// Five buttons, each holding its own index in userData so BtnSelect can map a touch back
		/// to a weapon.
		/// </summary>
		private UIButton[] wpnButtons;
		private UITextInstance[] wpnTexts;

		// SO FAR CONFIGURED WEAPONS
		private CAmmoContainer[] weapons;

		// POSITIONING
		private float desiredY;
		private float startY;
		public GameObject canvas;

		public static WeaponsStore Instance {
				get {
						return instance;
				}
		}

		public bool HasBrougth {
				get {
						return hasBrougth;
				}
		}

		void Awake() {
				// Only one store is kept. A later copy destroys itself and leaves the instance field
				// to the first.
				if (instance) {
						Destroy(gameObject);
						return;
				}

				instance = this;
		}

		// Use this for initialization
		void Start() {
				state = StoreState.CLOSED;

				// Ammo must be loaded before CreateButtons, because CreateButtons ends with
				// SelectedWeapon(0), which reads weapons[0].
				weapons = WeaponManager.Instance.GetLocalizedAmmo();
				CreateButtons();

				// Viewport sized like infoRct and placed at weaponAreaRct's x, infoRct.y below its
				// top. The UI rects count y from the top and pixelRect counts from the bottom, so
				// y is flipped: with Screen.height 1000, height 200 and top 100, y becomes 700.
				Rect camArea = new Rect();
				camArea.width = infoRct.width;
				camArea.height = infoRct.height;
				camArea.x = weaponAreaRct.x;
				camArea.y = weaponAreaRct.y + infoRct.y;
				camArea.y = Screen.height - camArea.height - camArea.y;

				storeCam.pixelRect = camArea;

				storeCam.gameObject.SetActive(false);

				selectedIndx = 0;

				// Leaves only model 0 active, matching selectedIndx 0.
				for (int i = 1; i < wpnMdls.Length; i++) {
						wpnMdls[i].SetActive(false);
				}

				canvas.SetActive(false);
		}

		// Update is called once per frame
		void Update() {
				// In the editor, R rebuilds all store sprites, buttons and texts from the current
				// Prop rects.
				if (Application.isEditor && Input.GetKeyUp(KeyCode.R)) {
						CreateButtons();
				}

				if (state != StoreState.SELLING)
						return;

				if (Input.GetKeyDown(KeyCode.Escape)) {
						Back();
				}
		}

		/// <summary>
		/// Each button is a square of the row's height, and the leftover width is split into Length
		/// - 1 gaps. For example, width 600, height 100 and five buttons leave 100, so each gap is
		/// 25. wpnButtons must already be allocated.
		/// </summary>
		private void SetButtonsSize() {
				planeIcnRct = RectUtility.PropToRect(planeIcnProp);

				float space = planeIcnRct.width - (planeIcnRct.height * wpnButtons.Length);
				spacing = space / (wpnButtons.Length - 1);
		}

		/// <summary>
		/// Converts each proportional rect to pixels and creates every sprite, button and text the
		/// store uses. ShowStore, Hide and DisableAll need it to have run; it ends with everything
		/// hidden.
		/// </summary>
		private void CreateButtons() {
				wpnButtons = new UIButton[5];
				wpnTexts = new UITextInstance[5];

				SetButtonsSize();

				backRct = RectUtility.PropToRect(backProp);
				// The back rect is made square.
				backRct.width = backRct.height;

				infoRct = RectUtility.PropToRect(infoProp);

				descriptRct = RectUtility.PropToRect(descriptProp);
				// descriptTextProp is overwritten with its pixel rect, so later reads in this
				// method use pixels.
				descriptTextProp = RectUtility.PropToRect(descriptTextProp);

				weaponAreaRct = RectUtility.PropToRect(weaponAreaProp);

				weaponBGRct = RectUtility.PropToRect(weaponBGProp);
				weaponBG = hangarIcons.addSprite("QUANTIDADE_E_FIGURA_DA_ARMA.png", (int)weaponBGRct.x, (int)weaponBGRct.y);
				weaponBG.setSize(weaponBGRct.width, weaponBGRct.height);
				weaponBG.centerize();

				descriptionBG = hangarIcons.addSprite("DESCRICAO_DA_ARMA.png", (int)descriptRct.x, (int)descriptRct.y);
				descriptionBG.setSize(descriptRct.width, descriptRct.height);

				priceProp = RectUtility.PropToRect(priceProp);
				priceBG = hangarIcons.addSprite("QUANTIDADE_E_FIGURA_DA_ARMA.png", (int)priceProp.x, (int)priceProp.y);
				priceBG.setSize(priceProp.width, priceProp.height);

				Rect buttonRct = new Rect();

				// Add and remove rects are relative to weaponAreaRct. Both buttons share its left
				// edge and the add button's size, and differ only in y.
				wpnAddRct = RectUtility.PropToRect(wpnAddProp, weaponAreaRct);
				buttonRct.width = wpnAddRct.width;
				buttonRct.height = wpnAddRct.height;
				buttonRct.x = weaponAreaRct.x;
				buttonRct.y = weaponAreaRct.y + wpnAddRct.y;

				wpnAddBtn = UIButton.create(hangarIcons,
						"ADD_ARMAS.png",
						"ADD_ARMAS.png",
						(int)buttonRct.x,
						(int)buttonRct.y);
				wpnAddBtn.setSize(buttonRct.width, buttonRct.height);
				// Press starts the repeating add coroutine and release stops it; the remove button
				// is wired the same way.
				wpnAddBtn.onTouchDown += StartAdd;
				wpnAddBtn.onTouchUp += StopAdd;

				wpnRmvRct = RectUtility.PropToRect(wpnRmvProp, weaponAreaRct);

				buttonRct.y = weaponAreaRct.y + wpnRmvRct.y;
				wpnRmvBtn = UIButton.create(hangarIcons,
					"REMOVE_ARMAS.png",
					"REMOVE_ARMAS.png",
					(int)buttonRct.x,
					(int)buttonRct.y);
				wpnRmvBtn.setSize(buttonRct.width, buttonRct.height);
				wpnRmvBtn.onTouchDown += StartRemove;
				wpnRmvBtn.onTouchUp += StopRemove;

				buyAllRct = RectUtility.PropToRect_RightHSqr(buyAllProp);

				//Criando lista de botoes de armas
				int rctX = (int)(planeIcnRct.x);
				// Buttons run left to right. Each step moves one row height plus the gap,
				// truncated to int.
				wpnButtons[0] = UIButton.create(hangarIcons,
						"MISSILES.png",
						"MISSILES.png",
						rctX,
						(int)(planeIcnRct.y));
				rctX += (int)(planeIcnRct.height + spacing);
				wpnButtons[1] = UIButton.create(hangarIcons,
						"MULTI_MISSILES.png",
						"MULTI_MISSILES.png",
						rctX,
						(int)(planeIcnRct.y));
				rctX += (int)(planeIcnRct.height + spacing);
				wpnButtons[2] = UIButton.create(hangarIcons,
						"BOMB.png",
						"BOMB.png",
						rctX,
						(int)(planeIcnRct.y));
				rctX += (int)(planeIcnRct.height + spacing);
				wpnButtons[3] = UIButton.create(hangarIcons,
						"AGM.png",
						"AGM.png",
						rctX,
						(int)(planeIcnRct.y));
				rctX += (int)(planeIcnRct.height + spacing);
				wpnButtons[4] = UIButton.create(hangarIcons,
						"UnguidedRocketsSHOPicon.png",
						"UnguidedRocketsSHOPicon.png",
						rctX,
						(int)(planeIcnRct.y));

				UIText txt = new UIText(textToolkit, "Arimo", "Arimo_0.png");
				txt.wrapMode = UITextLineWrapMode.MinimumLength;
				txt.lineWrapWidth = descriptTextProp.width;
				txt.alignMode = UITextAlignMode.Center;

				// Each button gets its index, a square size, a touch handler, a click sound and a
				// small amount label anchored to its top-right corner.
				for (int i = 0; i < wpnButtons.Length; i++) {
						wpnButtons[i].userData = i;
						wpnButtons[i].setSize(planeIcnRct.height, planeIcnRct.height);
						wpnButtons[i].autoRefreshPositionOnScaling = true;
						wpnButtons[i].centerize();
						wpnButtons[i].onTouchUpInside += BtnSelect;
						wpnTexts[i] = txt.addTextInstance("00 / 00", 0.0f, 0.0f, planeIcnRct.height * 0.006f);
						wpnTexts[i].parentUIObject = wpnButtons[i];
						wpnTexts[i].positionFromTopRight(0.1f, 0.1f);
						wpnButtons[i].touchDownSound = AudioHolder.Instance.click;
				}

				// Button 0 starts selected, so it is raised by hand. SelectedWeapon(0) below
				// matches the current index and moves nothing.
				startY = wpnButtons[0].localPosition.y;
				desiredY = wpnButtons[0].localPosition.y + 20.0f;
				Vector3 pos = wpnButtons[0].localPosition;
				pos.y += 20.0f;
				wpnButtons[0].localPosition = pos;

				infAmntRct = RectUtility.PropToRect(infAmntProp, weaponAreaRct);

				btnAmntRct = RectUtility.PropToRect(btnAmntProp, btnSize);
				btnAmntX = btnAmntRct.x;

				wpnNameRct = RectUtility.PropToRect(wpnNameProp);

				priceProp = RectUtility.PropToRect(priceProp);

				// The arrow rect copies the message rect and sits at three times its y.
				centerMsgRct = RectUtility.PropToRect(new Rect(0.0f, 10.0f, 100.0f, 60.0f));
				centerArrowRct = new Rect(centerMsgRct);
				centerArrowRct.y += centerArrowRct.y * 2.0f;

				// A second UIText without centre alignment, shared by the info, amount, name,
				// price, add and remove texts.
				txt = new UIText(textToolkit, "Arimo", "Arimo_0.png");
				txt.wrapMode = UITextLineWrapMode.MinimumLength;
				txt.lineWrapWidth = descriptTextProp.width;

				infoTxt = txt.addTextInstance(string.Empty, (int)descriptTextProp.x, (int)descriptTextProp.y, (descriptTextProp.height * 0.0036f));
				infoTxt.zIndex = -10.0f;
				infoTxt.parentUIObject = descriptionBG;
				infoTxt.positionCenter();

				amntProp = RectUtility.PropToRect(amntProp);
				amntTxt = txt.addTextInstance("00/00", (int)amntProp.x, (int)amntProp.y, (amntProp.height * 0.0035f));
				amntTxt.zIndex = -10.0f;

				wpnNameProp = RectUtility.PropToRect(wpnNameProp);
				wpnNameTxt = txt.addTextInstance(string.Empty, (int)wpnNameProp.x, (int)wpnNameProp.y, wpnNameProp.height * 0.0035f);

				priceTxtProp = RectUtility.PropToRect(priceTxtProp);
				priceTxt = txt.addTextInstance(string.Empty, (int)priceTxtProp.x, (int)priceTxtProp.y, (priceTxtProp.height * 0.0035f));
				priceTxt.parentUIObject = priceBG;
				priceTxt.positionFromCenter(0.15f, 0.0f);
				priceTxt.zIndex = -10.0f;

				// Labels come from Localization, scale with the button height and start hidden.
				addTxt = txt.addTextInstance(Localization.GlobalStr("HANG_ADD"), 0.0f, 0.0f, wpnAddBtn.height * 0.008f);
				addTxt.parentUIObject = wpnAddBtn;
				addTxt.positionFromTopLeft(0.45f, 0.1f);
				addTxt.hidden = true;

				removeTxt = txt.addTextInstance(Localization.GlobalStr("HANG_REMOVE"), 0.0f, 0.0f, wpnRmvBtn.height * 0.008f);
				removeTxt.parentUIObject = wpnRmvBtn;
				removeTxt.positionFromBottomLeft(0.3f, 0.1f);
				removeTxt.hidden = true;

				// Fills the texts for weapon 0, then hides everything until ShowStore.
				SelectedWeapon(0);

				DisableAll();
		}

		/// <summary>
		/// Adopts the given array as weapons and fades every element from alpha 0 to 1 over 0.3 s.
		/// The array needs an entry for each of the five buttons.
		/// </summary>
		public void ShowStore(CAmmoContainer[] ammo) {
				canvas.SetActive(true);
				weapons = ammo;

				state = StoreState.SELLING;
				storeCam.gameObject.SetActive(true);

				float t = 0.3f;

				weaponBG.hidden = false;
				weaponBG.alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);

				descriptionBG.hidden = false;
				descriptionBG.alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);

				priceBG.hidden = false;
				priceBG.alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);

				wpnAddBtn.hidden = false;
				wpnAddBtn.alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);

				addTxt.hidden = false;
				addTxt.alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);

				wpnRmvBtn.hidden = false;
				wpnRmvBtn.alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);

				removeTxt.hidden = false;
				removeTxt.alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);

				infoTxt.hidden = false;
				infoTxt.alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);

				amntTxt.hidden = false;
				amntTxt.alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);

				wpnNameTxt.hidden = false;
				wpnNameTxt.alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);

				priceTxt.hidden = false;
				priceTxt.alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);

				// For the free aircraft slot, tops weapons up to their free rounds before the
				// labels are drawn.
				if (Hangar.Instance.SlotIndex == StateKeeper.Instance.freeAirplane) {
						SetHalfAmmo();
				}

				for (int i = 0; i < wpnButtons.Length; i++) {
						wpnButtons[i].hidden = false;
						wpnButtons[i].alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);
						wpnTexts[i].hidden = false;
						wpnTexts[i].alphaFromTo(t, 0f, 1f, Easing.Linear.easeIn);
						wpnTexts[i].text = weapons[i].amount.ToString("00") + " / " + weapons[i].maxAmount.ToString("00");
				}

				// Only the amount text is refreshed for the new array; name, description and price
				// keep what SelectedWeapon last wrote.
				amntTxt.text = weapons[selectedIndx].amount.ToString("00") + " / " + weapons[selectedIndx].maxAmount.ToString("00");
		}

		/// <summary>
		/// Raises any weapon at or below half its max to FreeRounds. With max 10 and amount 3 it
		/// becomes 5. With max 1, half is 0, so amount 0 becomes 1. Amounts above half are left
		/// alone.
		/// </summary>
		private void SetHalfAmmo() {
				int halfAmmo = 0;
				CAmmoContainer ammo;
				for (int i = 0; i < weapons.Length; i++) {
						ammo = weapons[i];
						halfAmmo = (int)(ammo.maxAmount * 0.5f);

						if (ammo.amount <= halfAmmo) {
								ammo.amount = FreeRounds(ammo);
						}
				}
		}

		/// <summary>
		/// The free aircraft's free rounds: half of maxAmount, or 1 when half rounds to 0, unless
		/// maxAmount is 0.
		/// </summary>
		private int FreeRounds(CAmmoContainer ammo) {
				// Max 7 gives 3, max 1 gives 1, max 0 gives 0.
				int halfAmmo = (int)(ammo.maxAmount * 0.5f);
				return halfAmmo == 0 ? Mathf.Min(1, ammo.maxAmount) : halfAmmo;
		}

		/// <summary>
		/// Reached from Escape or the back control; also plays the cancel sound.
		/// </summary>
		public void Back() {
				Close();
				canvas.SetActive(false);
				AudioHolder.Instance.Cancel();
		}

		public void Close() {
				state = StoreState.CLOSED;

				// The hangar receives the edited ammo before the fade-out.
				Hangar.Instance.AddAmmo(weapons);

				Hide(true);
		}

		/// <summary>
		/// Fades every element from alpha 1 to 0 over 0.3 s and turns off the camera and canvas at
		/// once. Hiding then hides the elements after the fade. toHangar also sets whether this
		/// component stays enabled, so Update stops when it is false.
		/// </summary>
		public void Hide(bool toHangar) {
				enabled = toHangar;

				//Weapon Rect
				weaponBG.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);

				//Description
				descriptionBG.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);

				//Price
				priceBG.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);

				//wpnAddBtn
				wpnAddBtn.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);
				addTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);

				//Weapon AddRemove
				wpnRmvBtn.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);
				removeTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);

				infoTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);

				amntTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);

				wpnNameTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);

				priceTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);

				priceTxt.alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);

				for (int i = 0; i < wpnButtons.Length; i++) {
						wpnButtons[i].alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);
						wpnTexts[i].alphaFromTo(0.3f, 1f, 0f, Easing.Linear.easeIn);
				}

				storeCam.gameObject.SetActive(false);

				canvas.SetActive(false);

				StartCoroutine("Hiding", toHangar);
		}

		private IEnumerator Hiding(bool toHangar) {
				// Waits out the 0.3 s fade before hiding elements and, when toHangar is set,
				// telling the hangar to resume.
				yield return new WaitForSeconds(0.3f);

				if (toHangar)
						Hangar.Instance.BackFromWeaponStore();

				DisableAll();
		}

		/// <summary>
		/// Swaps the model and fills all detail texts for idx on every call. Buttons move only when
		/// the selection changes: the old one slides back to startY and the new one rises to
		/// desiredY over 0.2 s.
		/// </summary>
		private void SelectedWeapon(int idx) {
				wpnMdls[selectedIndx].SetActive(false);
				wpnMdls[idx].SetActive(true);
				showStats = true;

				infoTxt.text = string.Empty + weapons[idx].discription;
				wpnNameTxt.text = weapons[idx].aName;
				amntTxt.text = weapons[idx].amount.ToString("00") + " / " + weapons[idx].maxAmount.ToString("00");
				// "C" formats the price as currency in the current culture.
				priceTxt.text = "Price: " + weapons[idx].price.ToString("C");

				if (idx == selectedIndx)
						return;

				//stops animation
				Vector3 pos = wpnButtons[selectedIndx].localPosition;
				pos.y = startY;
				wpnButtons[selectedIndx].positionTo(0.2f, pos, Easing.Linear.easeIn);

				// Must change between the two moves so each one reads the right button.
				selectedIndx = idx;

				//starts anim
				pos = wpnButtons[selectedIndx].localPosition;
				pos.y = desiredY;
				wpnButtons[selectedIndx].positionTo(0.2f, pos, Easing.Linear.easeIn);
		}

		/// <summary>
		/// Waits 0.5 s, then sets the selected button's local z to -8.
		/// </summary>
		private IEnumerator Selecting() {
				yield return new WaitForSeconds(0.5f);

				for (int i = 0; i < wpnButtons.Length; i++) {
						Vector3 pos = wpnButtons[selectedIndx].localPosition;
						pos.z = -8.0f;
						wpnButtons[selectedIndx].localPosition = pos;
				}
		}

		private void BtnSelect(UIButton btn) {
				// userData holds the index stored in CreateButtons.
				SelectedWeapon((int)btn.userData);
		}

		/// <summary>
		/// Hides every store element and the store camera without fading. Runs at the end of
		/// CreateButtons and after Hiding's wait.
		/// </summary>
		private void DisableAll() {
				weaponBG.hidden = true;
				priceBG.hidden = true;
				wpnAddBtn.hidden = true;
				addTxt.hidden = true;
				wpnRmvBtn.hidden = true;
				removeTxt.hidden = true;
				descriptionBG.hidden = true;
				infoTxt.hidden = true;
				wpnNameTxt.hidden = true;
				amntTxt.hidden = true;
				priceTxt.hidden = true;
				storeCam.gameObject.SetActive(false);

				for (int i = 0; i < wpnButtons.Length; i++) {
						wpnButtons[i].hidden = true;
						wpnTexts[i].hidden = true;
				}
		}

		private void Buy() {
		}

		/// <summary>
		/// Below 50 points it shows the money prompt and buys nothing; a full load returns with no
		/// prompt or sound. Otherwise it runs passes in which weapon i gets up to autoBuyAmmount[i]
		/// single purchases, each only if below max and affordable.
		/// </summary>
		public void BuyAll() {
				Player localPlayer = Player.Instance;
				if (localPlayer.Score < 50) {
						AirplaneStore.Instance.NotEnoughMoney();
						return;
				}

				if (IsFullyLoaded()) {
						return;
				}

				//map for automatic buy all
				bool keepBuying = true;
				int guard = 0;
				// Passes repeat while a weapon is below max, Score is above 50 and no more than 51
				// passes have run; the guard ends the loop when nothing left is affordable. With
				// autoBuyAmmount {2, 1}, maxes 4 and 2, price 10, Score 100: pass 1 gives 2 and 1
				// for Score 70, pass 2 gives 4 and 2 for Score 40, and the loop ends fully loaded.
				while (!IsFullyLoaded() && (localPlayer.Score > 50 && keepBuying)) {
						for (int i = 0; i < autoBuyAmmount.Length; i++) {
								for (int j = 0; j < autoBuyAmmount[i]; j++) {
										if (weapons[i].amount < weapons[i].maxAmount && weapons[i].price <= localPlayer.Score) {
												weapons[i].amount++;
												localPlayer.Score -= weapons[i].price;
										}
								}
						}
						guard++;
						if (guard > 50) {
								keepBuying = false;
						}
				}

				// Money, every button label and the selected amount are refreshed after all
				// passes.
				AirplaneStore.Instance.UpdatePlayerMoney();
				for (int i = 0; i < weapons.Length; i++) {
						wpnTexts[i].text = weapons[i].amount.ToString("00") + " / " + weapons[i].maxAmount.ToString("00");
				}
				amntTxt.text = weapons[selectedIndx].amount.ToString("00") + " / " + weapons[selectedIndx].maxAmount.ToString("00");

				// Plays through this GameObject's AudioSource.
				audio.clip = buyAllSnd;
				audio.Play();
		}

		/// <summary>
		/// True when every weapon is at max; an empty array counts as full.
		/// </summary>
		private bool IsFullyLoaded() {
				for (int i = 0; i < weapons.Length; i++) {
						if (weapons[i].amount < weapons[i].maxAmount) {
								return false;
						}
				}

				return true;
		}

		/// <summary>
		/// Buys one unit of the selected weapon when it is below max and Score covers the price,
		/// then refreshes the money and both labels.
		/// </summary>
		private void WpnAdd() {
				Player localPlayer = Player.Instance;

				// A full weapon buys nothing and shows no prompt.
				if (weapons[selectedIndx].amount < weapons[selectedIndx].maxAmount && localPlayer.Score >= weapons[selectedIndx].price) {
						weapons[selectedIndx].amount++;
						localPlayer.Score -= weapons[selectedIndx].price;

						AirplaneStore.Instance.UpdatePlayerMoney();
						amntTxt.text = weapons[selectedIndx].amount.ToString("00") + " / " + weapons[selectedIndx].maxAmount.ToString("00");
						wpnTexts[selectedIndx].text = amntTxt.text;

						AudioHolder.Instance.Click();
				}
				else if (weapons[selectedIndx].amount < weapons[selectedIndx].maxAmount) {
						AirplaneStore.Instance.NotEnoughMoney();
				}
		}

		/// <summary>
		/// Sells one unit of the selected weapon if any remain; at zero it shows the same prompt as
		/// a failed buy.
		/// </summary>
		private void WpnRmv() {
				Player localPlayer = Player.Instance;

				if (weapons[selectedIndx].amount > 0) {
						// On the free aircraft with max 10, FreeRounds is 5: going from 6 to 5
						// refunds, but 5 to 4 does not.
						weapons[selectedIndx].amount--;
						// Selling refunds the full price, so buying and selling a unit leaves
						// money unchanged. The free aircraft's free rounds (see FreeRounds)
						// are taken back without a refund.
						if (Hangar.Instance.SlotIndex != StateKeeper.Instance.freeAirplane || weapons[selectedIndx].amount >= FreeRounds(weapons[selectedIndx]))
								localPlayer.Score += weapons[selectedIndx].price;

						AirplaneStore.Instance.UpdatePlayerMoney();
						amntTxt.text = weapons[selectedIndx].amount.ToString("00") + " / " + weapons[selectedIndx].maxAmount.ToString("00");
						wpnTexts[selectedIndx].text = amntTxt.text;

						AudioHolder.Instance.Click();
				}
				else {
						AirplaneStore.Instance.NotEnoughMoney();
				}
		}

		/// <summary>
		/// Touch-down starts the hold loop, and the matching touch-up stops it by the same name.
		/// </summary>
		private void StartAdd(UIButton btn) {
				StartCoroutine("AddingAmmo");
		}

		private void StopAdd(UIButton btn) {
				StopCoroutine("AddingAmmo");
		}

		private void StartRemove(UIButton btn) {
				StartCoroutine("RemovingAmmo");
		}

		private void StopRemove(UIButton btn) {
				StopCoroutine("RemovingAmmo");
		}

		/// <summary>
		/// Buys one unit at once, then after 0.3 s one every 0.08 s until StopAdd, about ten units
		/// in the first second.
		/// </summary>
		private IEnumerator AddingAmmo() {
				WpnAdd();
				yield return new WaitForSeconds(0.3f);
				while (true) {
						WpnAdd();
						yield return new WaitForSeconds(0.08f);
				}
		}

		/// <summary>
		/// Same timing as AddingAmmo, selling instead of buying.
		/// </summary>
		private IEnumerator RemovingAmmo() {
				WpnRmv();
				yield return new WaitForSeconds(0.3f);
				while (true) {
						WpnRmv();
						yield return new WaitForSeconds(0.08f);
				}
		}
}
