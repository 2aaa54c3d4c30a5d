// GENERATED AUTOMATICALLY FROM 'Assets/MainActions.asset'

using System;
using UnityEngine.Experimental.Input;


/// <summary>
/// Wraps an input action asset and exposes its "Main" map, with the Move, Interact and Menu actions
/// looked up by name.
/// </summary>
[Serializable]
public class Controls : InputActionAssetReference
{
    public Controls()
    {
    }
    public Controls(InputActionAsset asset)
        : base(asset)
    {
    }
    private bool m_Initialized;
    /// <summary>
    /// Runs lazily on the first read of Main and caches the map and its three actions.
    /// </summary>
    private void Initialize()
    {
        // Main
        m_Main = asset.GetActionMap("Main");
        m_Main_Move = m_Main.GetAction("Move");
        m_Main_Interact = m_Main.GetAction("Interact");
        m_Main_Menu = m_Main.GetAction("Menu");
        m_Initialized = true;
    }
    private void Uninitialize()
    {
        m_Main = null;
        m_Main_Move = null;
        m_Main_Interact = null;
        m_Main_Menu = null;
        m_Initialized = false;
    }
    /// <summary>
    /// Changing the asset clears the cached actions, so the next Main read looks them up in the new
    /// asset; passing the same asset does nothing.
    /// </summary>
    public void SetAsset(InputActionAsset newAsset)
    {
        if (newAsset == asset) return;
        if (m_Initialized) Uninitialize();
        asset = newAsset;
    }
    /// <summary>
    /// Instantiate clones the asset, so changes to these actions stay off the shared asset.
    /// </summary>
    public override void MakePrivateCopyOfActions()
    {
        SetAsset(UnityEngine.ScriptableObject.Instantiate(asset));
    }
    // Main
    private InputActionMap m_Main;
    private InputAction m_Main_Move;
    private InputAction m_Main_Interact;
    private InputAction m_Main_Menu;
    /// <summary>
    /// Each property reads the wrapper's fields at call time rather than holding copies.
    /// </summary>
    public struct MainActions
    {
        private Controls m_Wrapper;
        public MainActions(Controls wrapper) { m_Wrapper = wrapper; }
        public InputAction @Move { get { return m_Wrapper.m_Main_Move; } }
        public InputAction @Interact { get { return m_Wrapper.m_Main_Interact; } }
        public InputAction @Menu { get { return m_Wrapper.m_Main_Menu; } }
        public InputActionMap Get() { return m_Wrapper.m_Main; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled { get { return Get().enabled; } }
        public InputActionMap Clone() { return Get().Clone(); }
        /// <summary>
        /// Lets a MainActions value be passed wherever an InputActionMap is expected.
        /// </summary>
        public static implicit operator InputActionMap(MainActions set) {return set.Get(); }
    }
    public MainActions Main
    {
        get
        {
            // Each read builds a new struct but initializes only the first time, or again after
            // SetAsset cleared the cache.
            if (!m_Initialized) Initialize();
            return new MainActions(this);
        }
    }
}
