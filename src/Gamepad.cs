// GENERATED AUTOMATICALLY FROM 'Assets/Script/Gamepad.inputactions'

using System;
using UnityEngine.Experimental.Input;
using UnityEngine.Experimental.Input.Utilities;

/// <summary>
/// Wraps an InputActionAsset and exposes its four action maps and their actions through typed
/// struct accessors. The name lookups run lazily, on the first read of any map property after
/// construction or after an asset change.
/// </summary>
[Serializable]
public class @Gamepad : InputActionAssetReference
{
    public @Gamepad()
    {
    }
    /// <summary>
    /// Passes the asset to the base class; nothing is looked up until a map property is read.
    /// </summary>
    public @Gamepad(InputActionAsset asset)
        : base(asset)
    {
    }
    /// <summary>
    /// True while the cached map and action fields hold lookups from the current asset.
    /// </summary>
    private bool m_Initialized;
    /// <summary>
    /// Resolves every map and action by its string name in one pass, so each name here has to match
    /// the asset exactly; the flag is set only after all lookups have run.
    /// </summary>
    private void Initialize()
    {
        // GamepadActionMaps
        m_GamepadActionMaps = asset.GetActionMap("GamepadActionMaps");
        m_GamepadActionMaps_ActionGrab = m_GamepadActionMaps.GetAction("ActionGrab");
        m_GamepadActionMaps_ActionDrop = m_GamepadActionMaps.GetAction("ActionDrop");
        m_GamepadActionMaps_ActionExit = m_GamepadActionMaps.GetAction("ActionExit");
        m_GamepadActionMaps_ActionGamePadButtonsPressed = m_GamepadActionMaps.GetAction("ActionGamePadButtonsPressed");
        // KeyboardActionMaps
        m_KeyboardActionMaps = asset.GetActionMap("KeyboardActionMaps");
        m_KeyboardActionMaps_ActionGrab = m_KeyboardActionMaps.GetAction("ActionGrab");
        m_KeyboardActionMaps_ActionDrop = m_KeyboardActionMaps.GetAction("ActionDrop");
        m_KeyboardActionMaps_ActionKeyboardKeyPressed = m_KeyboardActionMaps.GetAction("ActionKeyboardKeyPressed");
        // MainMenuActionMaps
        m_MainMenuActionMaps = asset.GetActionMap("MainMenuActionMaps");
        m_MainMenuActionMaps_ActionSelect = m_MainMenuActionMaps.GetAction("ActionSelect");
        // CreditsActionMaps
        m_CreditsActionMaps = asset.GetActionMap("CreditsActionMaps");
        m_CreditsActionMaps_ActionSelect = m_CreditsActionMaps.GetAction("ActionSelect");
        m_Initialized = true;
    }
    /// <summary>
    /// Nulls each cached reference and clears the flag, so the next map property read repeats the
    /// lookups against whatever asset is then set.
    /// </summary>
    private void Uninitialize()
    {
        m_GamepadActionMaps = null;
        m_GamepadActionMaps_ActionGrab = null;
        m_GamepadActionMaps_ActionDrop = null;
        m_GamepadActionMaps_ActionExit = null;
        m_GamepadActionMaps_ActionGamePadButtonsPressed = null;
        m_KeyboardActionMaps = null;
        m_KeyboardActionMaps_ActionGrab = null;
        m_KeyboardActionMaps_ActionDrop = null;
        m_KeyboardActionMaps_ActionKeyboardKeyPressed = null;
        m_MainMenuActionMaps = null;
        m_MainMenuActionMaps_ActionSelect = null;
        m_CreditsActionMaps = null;
        m_CreditsActionMaps_ActionSelect = null;
        m_Initialized = false;
    }
    public void SetAsset(InputActionAsset newAsset)
    {
        // Passing the asset already held keeps the cache; any other asset drops it, and the
        // lookups wait until a map property is next read.
        if (newAsset == asset)
            return;
        if (m_Initialized)
            Uninitialize();
        asset = newAsset;
    }
    public override void MakePrivateCopyOfActions()
    {
        // Instantiate makes a copy of the asset, and going through SetAsset drops the lookups made
        // against the original so later reads resolve actions in the copy.
        SetAsset(UnityEngine.Object.Instantiate(asset));
    }
    // GamepadActionMaps
    private InputActionMap m_GamepadActionMaps;
    /// <summary>
    /// Cached results of Initialize; null until it runs and null again after Uninitialize.
    /// </summary>
    private InputAction m_GamepadActionMaps_ActionGrab;
    private InputAction m_GamepadActionMaps_ActionDrop;
    private InputAction m_GamepadActionMaps_ActionExit;
    private InputAction m_GamepadActionMaps_ActionGamePadButtonsPressed;
    /// <summary>
    /// Holds nothing but the wrapper, so each property reads the wrapper's fields at call time; a
    /// struct kept across SetAsset returns null actions until some map property has run Initialize
    /// again.
    /// </summary>
    public struct GamepadActionMapsActions
    {
        private Gamepad m_Wrapper;
        public GamepadActionMapsActions(Gamepad wrapper) { m_Wrapper = wrapper; }
        public InputAction ActionGrab { get { return m_Wrapper.m_GamepadActionMaps_ActionGrab; } }
        public InputAction ActionDrop { get { return m_Wrapper.m_GamepadActionMaps_ActionDrop; } }
        public InputAction ActionExit { get { return m_Wrapper.m_GamepadActionMaps_ActionExit; } }
        public InputAction ActionGamePadButtonsPressed { get { return m_Wrapper.m_GamepadActionMaps_ActionGamePadButtonsPressed; } }
        /// <summary>
        /// Enable, Disable, enabled and Clone all go through Get, so they act on the whole map
        /// rather than on single actions.
        /// </summary>
        public InputActionMap Get() { return m_Wrapper.m_GamepadActionMaps; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled { get { return Get().enabled; } }
        public InputActionMap Clone() { return Get().Clone(); }
        /// <summary>
        /// Lets the struct be passed wherever an InputActionMap is expected.
        /// </summary>
        public static implicit operator InputActionMap(GamepadActionMapsActions set) { return set.Get(); }
    }
    public GamepadActionMapsActions @GamepadActionMaps
    {
        get
        {
            // Reading any one of the four map properties initializes all four maps, and a new
            // struct is built on every read.
            if (!m_Initialized) Initialize();
            return new GamepadActionMapsActions(this);
        }
    }
    // KeyboardActionMaps
    private InputActionMap m_KeyboardActionMaps;
    private InputAction m_KeyboardActionMaps_ActionGrab;
    private InputAction m_KeyboardActionMaps_ActionDrop;
    private InputAction m_KeyboardActionMaps_ActionKeyboardKeyPressed;
    /// <summary>
    /// Same view pattern as the gamepad struct, for the keyboard map's three actions.
    /// </summary>
    public struct KeyboardActionMapsActions
    {
        private Gamepad m_Wrapper;
        public KeyboardActionMapsActions(Gamepad wrapper) { m_Wrapper = wrapper; }
        public InputAction ActionGrab { get { return m_Wrapper.m_KeyboardActionMaps_ActionGrab; } }
        public InputAction ActionDrop { get { return m_Wrapper.m_KeyboardActionMaps_ActionDrop; } }
        public InputAction ActionKeyboardKeyPressed { get { return m_Wrapper.m_KeyboardActionMaps_ActionKeyboardKeyPressed; } }
        public InputActionMap Get() { return m_Wrapper.m_KeyboardActionMaps; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled { get { return Get().enabled; } }
        public InputActionMap Clone() { return Get().Clone(); }
        public static implicit operator InputActionMap(KeyboardActionMapsActions set) { return set.Get(); }
    }
    public KeyboardActionMapsActions @KeyboardActionMaps
    {
        get
        {
            if (!m_Initialized) Initialize();
            return new KeyboardActionMapsActions(this);
        }
    }
    // MainMenuActionMaps
    private InputActionMap m_MainMenuActionMaps;
    private InputAction m_MainMenuActionMaps_ActionSelect;
    /// <summary>
    /// Same view pattern, for the main menu map's single select action.
    /// </summary>
    public struct MainMenuActionMapsActions
    {
        private Gamepad m_Wrapper;
        public MainMenuActionMapsActions(Gamepad wrapper) { m_Wrapper = wrapper; }
        public InputAction ActionSelect { get { return m_Wrapper.m_MainMenuActionMaps_ActionSelect; } }
        public InputActionMap Get() { return m_Wrapper.m_MainMenuActionMaps; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled { get { return Get().enabled; } }
        public InputActionMap Clone() { return Get().Clone(); }
        public static implicit operator InputActionMap(MainMenuActionMapsActions set) { return set.Get(); }
    }
    public MainMenuActionMapsActions @MainMenuActionMaps
    {
        get
        {
            if (!m_Initialized) Initialize();
            return new MainMenuActionMapsActions(this);
        }
    }
    // CreditsActionMaps
    private InputActionMap m_CreditsActionMaps;
    private InputAction m_CreditsActionMaps_ActionSelect;
    /// <summary>
    /// Same view pattern, for the credits map, which also has one select action.
    /// </summary>
    public struct CreditsActionMapsActions
    {
        private Gamepad m_Wrapper;
        public CreditsActionMapsActions(Gamepad wrapper) { m_Wrapper = wrapper; }
        public InputAction ActionSelect { get { return m_Wrapper.m_CreditsActionMaps_ActionSelect; } }
        public InputActionMap Get() { return m_Wrapper.m_CreditsActionMaps; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled { get { return Get().enabled; } }
        public InputActionMap Clone() { return Get().Clone(); }
        public static implicit operator InputActionMap(CreditsActionMapsActions set) { return set.Get(); }
    }
    public CreditsActionMapsActions @CreditsActionMaps
    {
        get
        {
            if (!m_Initialized) Initialize();
            return new CreditsActionMapsActions(this);
        }
    }
}
