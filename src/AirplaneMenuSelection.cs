/*
 * Builds a horizontally scrolling row of plane buttons, one per entry in the plane manager's list,
 * and handles choosing among them. Start creates every button once and tints it and its name by
 * generation. It puts a padlock on planes whose requisites fail and a checkmark on planes the
 * hangar already holds, then parks the row hidden and shifted sideways. Show and Hide slide and
 * fade the row vertically, and Selected scales the chosen button up through the BtnAnim coroutine.
 * Each button's userData holds its plane index, which ties buttons, names and store calls
 * together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AirplaneMenuSelection : MonoBehaviour {
    /// <summary>
    /// Singleton reference; Awake destroys any later copy, so Instance keeps pointing at the first
    /// component that woke.
    /// </summary>
    protected static AirplaneMenuSelection instance;

    public UIToolkit airplaneIcons;
    public UIToolkit textToolkit;
    public UIToolkit hangarIcons;

    public Rect horizontalLayoutPos;
    public float buttonHeightProp;

    public float animationTime;

    public Color firstGenCol;
    public Color secondGenCol;
    public Color thirdGenCol;

    public int animYAmnt;
    public int animXAmnt;

    /// <summary>
    /// -1 means nothing is chosen yet; Selected uses it to shrink the previous button, and
    /// CenterLayoutOnSelectd uses it to compute the scroll offset.
    /// </summary>
    int selectedIndex;

    List<UIButton> buttons;
    List<UITextInstance> namesList;
    UIScrollableHorizontalLayout horizontalLayout;
    Vector3 startPos;


    public int bracketAnimAmnt;
    Vector3 leftBracketStartPos;
    Vector3 rightBracketStartPos;

    /// <summary>
    /// While true, Update calls transformChanged every frame so the layout follows the growing
    /// button; BtnAnim clears it once the scale animation has run.
    /// </summary>
    bool updateLayout = false;
    float btnDimension;

    public bool debug = false;

    public static AirplaneMenuSelection Instance { get { return instance; } }
    void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }
    void Start() {
        selectedIndex = -1;
        buttons = new List<UIButton>();
        namesList = new List<UITextInstance>();

        AirplaneInfo[] airplanesInfos = PlaneManager.Instance.airplanesInfos;
        PlaneManager planeManager = PlaneManager.Instance;

        // Buttons are square and sized from screen height, e.g. a buttonHeightProp of 0.2 on a 720
        // pixel screen gives 144 pixel buttons.
        btnDimension = buttonHeightProp * Screen.height;

        Rect horLayRct = RectUtility.PropToRect(horizontalLayoutPos);
        horizontalLayout = new UIScrollableHorizontalLayout(10);
        horizontalLayout.beginUpdates();
        horizontalLayout.edgeInsets = new UIEdgeInsets((int)(horLayRct.height * .5f));
        horizontalLayout.setSize(horLayRct.width, horLayRct.height);
        horizontalLayout.position = new Vector3(horLayRct.x, -horLayRct.y, 0);
        horizontalLayout.alignMode = UIAbstractContainer.UIContainerAlignMode.Center;
        horizontalLayout.verticalAlignMode = UIAbstractContainer.UIContainerVerticalAlignMode.Middle;
        horizontalLayout.allowTouchBeganWhenMovedOver = false;

        UIText text = new UIText(textToolkit, "Arimo", "Arimo_0.png");
        text.wrapMode = UITextLineWrapMode.SpaceOrUnderscoreWrap;
        text.lineWrapWidth = btnDimension - btnDimension * .1f;
        text.alignMode = UITextAlignMode.Center;
        UITextInstance textInstance;
        // This background sprite is the first child of the row, ahead of all plane buttons, and
        // has the same size as a button.
        UISprite horizontalBg = airplaneIcons.addSprite("alphabg.png", 0, 0);
        horizontalBg.setSize(btnDimension, btnDimension);
        horizontalBg.zIndex = 15;
        horizontalLayout.addChild(horizontalBg);

        for (int i = 0; i < airplanesInfos.Length; i++) {
            AirplaneInfo info = airplanesInfos[i];
            // A missing texture name is only logged; the button is still created with that empty
            // name.
            if (string.IsNullOrEmpty(info.storeTextureName)) {
                Debug.Log(info.pName);
            }

            UIButton button = UIButton.create(airplaneIcons, info.storeTextureName, info.storeTextureName, 0, 0);

            button.beginUpdates();

            button.centerize();
            button.setSize( btnDimension, btnDimension);
            // The plane index stored here is what BtnAction and LockedBtnAction read back to tell
            // the store which plane was touched.
            button.userData = i;
            bool haveAirplane = planeManager.CheckRequisites( i);
            // Every plane gets a text instance, even a locked one whose text stays empty, so
            // namesList stays index-aligned with buttons.
            textInstance = text.addTextInstance( string.Empty, 0, 0, btnDimension * 0.005f);
            if (haveAirplane) {
                textInstance.text = info.pName;
                textInstance.parentUIObject = button;
                textInstance.positionFromTop( 0.1f, 0.02f);
                button.onTouchUpInside += BtnAction;                
            }
            else {
                // The horizontalBg variable is reused for the padlock; the row background was
                // already added, so reassigning it does not remove it.
                horizontalBg = hangarIcons.addSprite("CADEADO.png",0,0,-10);
                horizontalBg.setSize(btnDimension, btnDimension);
                horizontalBg.parentUIObject = button;
                horizontalBg.positionCenter();
                button.onTouchUpInside += LockedBtnAction;
            }
            // A generation outside these three cases leaves the button and text at their default
            // colors.
            switch (info.generation) {
                case Airplane.Generation.FIRST:
                    button.color = firstGenCol;
                    textInstance.color = firstGenCol;
                    break;
                case Airplane.Generation.SECOND:
                    button.color = secondGenCol;
                    textInstance.color = secondGenCol;
                    break;
                case Airplane.Generation.THIRD:
                    button.color = thirdGenCol;
                    textInstance.color = thirdGenCol;
                    break;
            }
            if (Hangar.Instance.AlreadyHave(i)) {
                horizontalBg = hangarIcons.addSprite("checkmark.png",0,0,-10);
                float height = btnDimension * .25f;
                horizontalBg.setSize(height, height);
                horizontalBg.parentUIObject = button;
                horizontalBg.positionFromBottomRight(.05f,.05f);
            }

            button.touchDownSound = AudioHolder.Instance.click;
            button.endUpdates();
            buttons.Add(button);
            horizontalLayout.addChild(button);
            namesList.Add(textInstance);
        }
        // Trailing spacer one button wide and four buttons tall, added after the last plane.
        horizontalLayout.addChild(new UISpacer((int)btnDimension, (int)btnDimension * 4));
        horizontalLayout.endUpdates();

        horizontalLayout.endUpdates();

        // startPos is the laid-out resting position; Show and Hide animate relative to it.
        startPos = horizontalLayout.position;
        // The sideways animXAmnt offset is removed on the first Show, because Show always ends its
        // slide at startPos.
        horizontalLayout.position = new Vector3(startPos.x + animXAmnt, startPos.y, startPos.z);
        horizontalLayout.hidden = true;
        for (int i = 0; i < namesList.Count; i++) {
            namesList[i].hidden = true;
        }

        // Replaces any value set in the inspector; on a 1080 pixel screen the slide distance
        // becomes 864 pixels.
        animYAmnt = (int)(.8f * Screen.height);
    }

    void Update() {
        if (updateLayout) {
            horizontalLayout.transformChanged();
        }
    }

    /// <summary>
    /// Grows the selected button to 1.5 times its size, waits the same animationTime, then does a
    /// final layout refresh and stops the per-frame refresh.
    /// </summary>
    IEnumerator BtnAnim() {
        buttons[selectedIndex].scaleTo(animationTime, new Vector3(1.5f, 1.5f, 1.5f), Easing.Linear.easeIn);

        yield return new WaitForSeconds(animationTime);

        horizontalLayout.transformChanged();
        updateLayout = false;
    }

    void BtnAction(UIButton btn) {
        Selected((int)btn.userData);
    }

    void LockedBtnAction(UIButton btn) {
        AirplaneStore.Instance.PlaneUnavailable((int)btn.userData);
    }

    /// <summary>
    /// Picking the already selected index skips the animation but still reports the selection to
    /// the store.
    /// </summary>
    public void Selected(int indx) {
        if (selectedIndex != indx) {
            if (selectedIndex != -1) {
                buttons[selectedIndex].scaleTo(animationTime, new Vector3(1, 1, 1), Easing.Linear.easeIn);
            }
            selectedIndex = indx;
            // The coroutine was started by name, so it can be stopped by name; this keeps an
            // earlier BtnAnim from clearing updateLayout while the new one still runs.
            StopCoroutine("BtnAnim");
            StartCoroutine("BtnAnim");
            updateLayout = true;
        }
		AirplaneStore.Instance.SelectedPlane( selectedIndex);
    }

    /// <summary>
    /// Stops a pending Hiding coroutine, which would otherwise set the row hidden again just after
    /// it was shown. The row then rises from animYAmnt below startPos while fading in over half a
    /// second.
    /// </summary>
    public void Show() {
        StopCoroutine("Hiding");
        horizontalLayout.hidden = false;
        Vector3 endVector = new Vector3(startPos.x, startPos.y, startPos.z);
        endVector.y -= animYAmnt;
        horizontalLayout.positionFromTo(0.5f, endVector, startPos, Easing.Sinusoidal.easeOut);
        horizontalLayout.alphaFromTo(0.5f, 0f, 1f, Easing.Linear.easeIn);
        for (int i = 0; i < namesList.Count; i++) {
            namesList[i].hidden = false;
        }
    }
    /// <summary>
    /// The row is hidden at once while its slide down and fade out start; Hiding sets hidden again
    /// after animationTime.
    /// </summary>
    public void Hide() {
        horizontalLayout.hidden = true;
        for (int i = 0; i < namesList.Count; i++) {
            namesList[i].hidden = true;
        }
        Vector3 startVector = new Vector3(startPos.x, startPos.y, startPos.z);
        startVector.y -= animYAmnt;
        horizontalLayout.positionFromTo(0.5f, startPos, startVector, Easing.Sinusoidal.easeOut);
        horizontalLayout.alphaFromTo(0.5f, 1f, 0f, Easing.Linear.easeIn);
        StartCoroutine("Hiding");
    }

    IEnumerator Hiding() {
        yield return new WaitForSeconds(animationTime);
        horizontalLayout.hidden = true;
    }

    /// <summary>
    /// Used for planes acquired after Start; the mark is 1.5 times the size used there, e.g. 54
    /// pixels instead of 36 for 144 pixel buttons.
    /// </summary>
    public void AddCheckmark( int index) {
        UISprite checkmark = hangarIcons.addSprite("checkmark.png",0,0,-10);
        float height = btnDimension * .25f * 1.5f;
        checkmark.setSize(height, height);
        checkmark.parentUIObject = buttons[index];
        checkmark.positionFromBottomRight( .05f, .05f);

    }

    /// <summary>
    /// Scrolls by whole button widths plus the row's spacing of 10; the third plane (index 2) with
    /// 100 pixel buttons scrolls to -220.
    /// </summary>
    public void CenterLayoutOnSelectd(){
        horizontalLayout.scrollTo(-(int)(selectedIndex * (btnDimension + 10)), true);
    }
}
