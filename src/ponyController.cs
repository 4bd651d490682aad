/*
 * Keeps a pony's look in a ponyState, which saves and loads its hair, layer, worn items and
 * colours in PlayerPrefs under keys ending in its id, and tints its four armature parts through
 * their SpriteRenderers. Mouse input goes through the scene's gameController. A press either opens
 * the customisation panel in custom mode or makes this pony the dragged one. Update moves the
 * dragged pony to the pointer, and release hands it to the door in DTC when
 * gameController.transitionReady is set. Ids and spawning come from gameController.SpawnPony.
 */
using System;
using UnityEngine;

/// <summary>
/// A pony in the scene: its state, its tinted parts, and dragging it onto a door.
/// </summary>
public class ponyController : MonoBehaviour
{
    [Serializable]
    public class ponyArmature
    {
        public GameObject hair;
        public GameObject hairBack;
        public GameObject body;
        public GameObject eyes;
    }

    /// <summary>
    /// Saved per pony id; the colours use the keys customRoomController writes.
    /// </summary>
    [Serializable]
    public class ponyState
    {
        /// <summary>
        /// idValue is the key suffix for every saved field; SpawnPony and SavePonies both save
        /// under it.
        /// </summary>
        public int idValue;
        public Color32 ponyEyesColor = new Color32(255, 0, 0, 255);
        public Color32 ponyBodyColor = new Color32(255, 255, 0, 255);
        public Color32 ponyHairColor = new Color32(255, 0, 0, 255);
        public int currentHair;
        public int layer;
        public int transitionState;
        /// <summary>
        /// Worn items start at -1, outside any list index.
        /// </summary>
        public int currentHat = -1;
        public int currentCloth = -1;
        public int currentGlasses = -1;
        public int lastSelectedHat = -1;
        public int lastSelectedCloth = -1;
        public int lastSelectedGlasses = -1;

        /// <summary>
        /// This also writes ponyLayer_, which LoadPonies matches against the scene's layer. It
        /// flushes with PlayerPrefs.Save, which saveColors does not.
        /// </summary>
        public void save(int id)
        {
            PlayerPrefs.SetInt(string.Format("currentHair_{0}", id), currentHair);
            PlayerPrefs.SetInt(string.Format("ponyLayer_{0}", id), layer);
            PlayerPrefs.SetInt(string.Format("transitionState_{0}", id), transitionState);
            PlayerPrefs.SetInt(string.Format("currentHat_{0}", id), currentHat);
            PlayerPrefs.SetInt(string.Format("currentCloth_{0}", id), currentCloth);
            PlayerPrefs.SetInt(string.Format("currentGlasses_{0}", id), currentGlasses);
            PlayerPrefs.SetInt(string.Format("lastSelectedHat_{0}", id), lastSelectedHat);
            PlayerPrefs.SetInt(string.Format("lastSelectedCloth_{0}", id), lastSelectedCloth);
            PlayerPrefs.SetInt(string.Format("lastSelectedGlasses_{0}", id), lastSelectedGlasses);
            PlayerPrefs.Save();
        }

        public void load(int id)
        {
            // Each field falls back to its current value, so values set before load survive when a
            // key is unsaved.
            currentHair = PlayerPrefs.GetInt(string.Format("currentHair_{0}", id), currentHair);
            layer = PlayerPrefs.GetInt(string.Format("ponyLayer_{0}", id), layer);
            transitionState = PlayerPrefs.GetInt(string.Format("transitionState_{0}", id), transitionState);
            currentHat = PlayerPrefs.GetInt(string.Format("currentHat_{0}", id), currentHat);
            currentCloth = PlayerPrefs.GetInt(string.Format("currentCloth_{0}", id), currentCloth);
            currentGlasses = PlayerPrefs.GetInt(string.Format("currentGlasses_{0}", id), currentGlasses);
            lastSelectedHat = PlayerPrefs.GetInt(string.Format("lastSelectedHat_{0}", id), lastSelectedHat);
            lastSelectedCloth = PlayerPrefs.GetInt(string.Format("lastSelectedCloth_{0}", id), lastSelectedCloth);
            lastSelectedGlasses = PlayerPrefs.GetInt(string.Format("lastSelectedGlasses_{0}", id), lastSelectedGlasses);
        }

        /// <summary>
        /// Colours are written only here for a new pony, and by customRoomController on confirm.
        /// </summary>
        public void saveColors(int id)
        {
            saveColor("Hair", id, ponyHairColor);
            saveColor("Eyes", id, ponyEyesColor);
            saveColor("Body", id, ponyBodyColor);
        }

        public void loadColors(int id)
        {
            ponyHairColor = loadColor("Hair", id, ponyHairColor);
            ponyEyesColor = loadColor("Eyes", id, ponyEyesColor);
            ponyBodyColor = loadColor("Body", id, ponyBodyColor);
        }

        private static void saveColor(string part, int id, Color32 color)
        {
            // Alpha is not saved; loadColor always returns alpha 255.
            PlayerPrefs.SetInt(string.Format("pony{0}Color_r_{1}", part, id), color.r);
            PlayerPrefs.SetInt(string.Format("pony{0}Color_g_{1}", part, id), color.g);
            PlayerPrefs.SetInt(string.Format("pony{0}Color_b_{1}", part, id), color.b);
        }

        private static Color32 loadColor(string part, int id, Color32 color)
        {
            // A stored value outside 0 to 255 wraps in the byte cast under default unchecked
            // arithmetic; e.g. 256 becomes 0.
            return new Color32((byte)PlayerPrefs.GetInt(string.Format("pony{0}Color_r_{1}", part, id), color.r),
                (byte)PlayerPrefs.GetInt(string.Format("pony{0}Color_g_{1}", part, id), color.g),
                (byte)PlayerPrefs.GetInt(string.Format("pony{0}Color_b_{1}", part, id), color.b), 255);
        }
    }

    public ponyArmature armature;
    public ponyState currentPonyState = new ponyState();

    /// <summary>
    /// The door this pony's door collider is in while it is dragged, set by doorTransitionController.
    /// </summary>
    public GameObject DTC;

    private gameController GC;

    void Awake()
    {
        // GC is found once in Awake; Update checks it for null, while the mouse handlers use it
        // directly.
        GC = FindObjectOfType<gameController>();
    }

    /// <summary>
    /// Tints the pony and keeps the colours in its state; saving them is left to the caller.
    /// </summary>
    public void setColor(Color32 hair, Color32 body, Color32 eyes)
    {
        currentPonyState.ponyHairColor = hair;
        currentPonyState.ponyBodyColor = body;
        currentPonyState.ponyEyesColor = eyes;
        // Each armature part needs a SpriteRenderer; hair and hairBack always share one colour.
        armature.hair.GetComponent<SpriteRenderer>().color = hair;
        armature.hairBack.GetComponent<SpriteRenderer>().color = hair;
        armature.body.GetComponent<SpriteRenderer>().color = body;
        armature.eyes.GetComponent<SpriteRenderer>().color = eyes;
    }

    public void saveState(int id)
    {
        currentPonyState.save(id);
    }

    /// <summary>
    /// In custom mode a press opens the customisation panel and the cloth window on this pony
    /// instead of dragging it.
    /// </summary>
    private void OnMouseDown()
    {
        if (GC.isCustomPressed)
        {
            uiController UIC = FindObjectOfType<uiController>();
            customRoomController CRC = UIC.customLayer.GetComponent<customRoomController>();
            // The bool tells init whether the pony is left of the camera's centre.
            CRC.init(this, transform.position.x < Camera.main.transform.position.x);
            // Hiding the HUD before showing the panel relies on the panel not being a child of the
            // HUD.
            CRC.mainGUILayer.SetActive(false);
            UIC.customLayer.SetActive(true);
            UIC.clothSelectionWindow.GetComponent<uiClothSelectionWindow>().PC = this;
            cameraController CC = FindObjectOfType<cameraController>();
            if (CC != null)
            {
                CC.isLocked = true;
            }
            // Returning here leaves draggablePony unset, so in custom mode the pony does not move.
            return;
        }
        GC.draggablePony = gameObject;
    }

    private void OnMouseUp()
    {
        // A release always ends the drag, in custom mode too.
        GC.draggablePony = null;

        // A door transition starts only if gameController allows it and a door has been recorded
        // in DTC; otherwise the release just drops the pony.
        if (GC.transitionReady && DTC != null)
        {
            DTC.GetComponent<doorTransitionController>().transitionStart(this);
        }
    }

    void Update()
    {
        if (GC != null && GC.draggablePony == gameObject)
        {
            Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // z is kept, so the pony stays at its layer's depth while it follows the pointer.
            transform.position = new Vector3(pointer.x, pointer.y, transform.position.z);
        }
    }
}
