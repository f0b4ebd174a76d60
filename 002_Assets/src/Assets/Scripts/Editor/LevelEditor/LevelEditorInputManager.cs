/*
 * Turns raw keyboard and Unity Input Manager state into level editor actions for whichever editor
 * module is selected. PopulateDictionaries builds lookup tables from the active profile's bindings
 * and definition lists. Each frame, Update polls only the keys and inputs that some binding uses.
 * It feeds press and release events through private delegates into handlers that match the held
 * combination, filter by module, run the action's UnityEvent and track which actions are active.
 * Auto-pressed actions re-fire on a timer while they stay active. A separate OnGUI capture mode
 * records a new key combination for rebinding.
 */
using Common;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

public class LevelEditorInputManager : MonoBehaviour
{
    /// <summary>
    /// Lazily finds the scene instance when Awake has not yet run. Awake overwrites the field with
    /// itself.
    /// </summary>
    public static LevelEditorInputManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<LevelEditorInputManager>();
            }

            return instance;
        }
    }
    
    /// <summary>
    /// Editoros művelet aktiválása klavilatúrával, pl a CTRL+SHIFT+C az összemásolást csinálja meg
    /// </summary>
    /// <param name="actionType">aktiválandó leveleditor művelet típusa</param>
    public System.Action<LevelEditorActionType> onEditorActionActivated = (a) => { };
    /// <summary>
    /// Editoros művelet inaktiválása
    /// </summary>
    /// <param name="actionType">inaktivált leveleditor művelet típusa</param>
    public System.Action<LevelEditorActionType> onEditorActionDeactivated = (a) => { };
    /// <summary>
    /// Editoros művelet aktiválása klavilatúrával, pl a CTRL+SHIFT+C az összemásolást csinálja meg, ha rendelünk hozzá extra infomrációt is.
    /// </summary>
    /// <param name="actionType">aktiválandó leveleditor művelet típusa</param>
    /// <param name="otherdata">leveleditor műveletnek rendelet extra információ</param> 
    public System.Action<LevelEditorActionType, string> onEditorActionActivatedWithOtherdata = (a, b) => {};
    /// <summary>
    /// Hivódik a módosítóbillentyűk lenyomása/felengedése esetén
    /// </summary>
    /// <param name="module">az előveleg kiválaszrtott módosítóbillentyű értéke</param>
    /// <param name="module">az aktuális módosítóbillentyű értéke</param>
    public System.Action<SelectedModule, SelectedModule> onChangedSelectedInputModule = (a, b) => { };

    /// <summary>
    /// Billentyű lenyomásának a hatására
    /// </summary>
    private System.Action<KeyCode> onButtonPressed = (a) => {};

    /// <summary>
    /// Billentyű elengedésének a hatásaá
    /// </summary>
    private System.Action<KeyCode> onButtonReleased = (a) => {};

    /// <summary>
    /// Raised by Update when an Input Manager button or axis input turns on or off. Awake wires
    /// these to OnInputeActivated and OnInputeDeactivated.
    /// </summary>
    private System.Action<EditorInputType> onInputeActivated = (a) => {};
    private System.Action<EditorInputType> onInputeDeactivated = (a) => {};

    /// <summary>
    /// Raised once by OnGUI when the first key of a captured combination is released. The list it
    /// carries is cleared right after the call, so subscribers must copy it.
    /// </summary>
    public System.Action<KeyCodeCombination> OnKeyAssigned = (a) => { };
    public System.Action<KeyCodeCombination> OnKeyChanged = (a) => { };

    /// <summary>
    /// Runtime copies of the profile's bindings, refilled by PopulateDictionaries.
    /// </summary>
    public List<UserActionWithKey> userActionsWithKeys;
    public List<UserActionWithUnityInput> userActionsWithUnityInputs;
    
    public List<ActionDefinition> actionDefinitionList;
    public List<ActionEnableModules> actionEnableModules;

    public List<AutomaticallyPressedAction> automaticallyPressedActionList;
    public List<EditorInputDefinition> inputDefinitionList;

    /// <summary>
    /// Keyed by KeyCodeCombination's own Equals and GetHashCode, so the order in which the keys
    /// were pressed matters.
    /// </summary>
    public Dictionary<KeyCodeCombination, UserActionWithKey> userActionWithKeyDictionary;
    public Dictionary<InputCombination, UserActionWithUnityInput> userActionWithUnityInputDictionary;

    public Dictionary<LevelEditorActionType, ActionDefinition> actionDefinitionDictionary;
    /// <summary>
    /// Actions missing from this table are allowed in every module.
    /// </summary>
    public Dictionary<LevelEditorActionType, List<SelectedModule>> actionEnableModuleDictionary;
    public Dictionary<EditorInputType, EditorInputDefinition> inputDefinitionDictionary;
    /// <summary>
    /// Seconds between automatic re-fires of an active action.
    /// </summary>
    public Dictionary<LevelEditorActionType, float> automaticallyPressedDictionary;

    private static LevelEditorInputManager instance;

    /// <summary>
    /// While true, OnGUI records pressed keys into assigningKeys instead of only logging.
    /// </summary>
    public bool listenEveryKeyAndAssign = false;

    private SelectedModule selectedModule;
    private SelectedModule lastSelectedModule = SelectedModule.None;

    public SelectedModule LastSelectedModule
    {
        get
        {
            return lastSelectedModule;
        }
    }

    public SelectedModule SelectedModule
    {
        get
        {
            return selectedModule;
        }
    }

    /// <summary>
    /// Actions activated and not yet deactivated. ActiveAction reads this list.
    /// </summary>
    private List<LevelEditorActionType> activeActionList;

    private List<KeyCode> listenedKeyCodes;
    private List<EditorInputType> listenedInputTypes;

    /// <summary>
    /// Keys currently held, in press order. OnButtonPressed matches this list as a combination.
    /// </summary>
    private List<KeyCode> pressedButtons;
    private List<EditorInputType> activeInputs;

    /// <summary>
    /// Time.time of the last firing of each active auto-pressed action. Update reads it to schedule
    /// repeats.
    /// </summary>
    private Dictionary<LevelEditorActionType, float> activeActionActivatedTimeDictionary;

    /// <summary>
    /// Definition of the most recently activated defined action. Release handlers fall back to
    /// deactivating it when no binding matches.
    /// </summary>
    private ActionDefinition lastActionDefinition;

    /// <summary>
    /// Returns the world point under the mouse at the root's depth. Example: camera at z -10 and
    /// root at z 0 give a depth of 10.
    /// </summary>
    public static Vector3 GetPointerPositionInScreen(Transform root, Camera myCamera)
    {
        var depth = root.position.z - myCamera.transform.position.z;
        var cursorPoint = Input.mousePosition;
        return myCamera.ScreenToWorldPoint(new Vector3(cursorPoint.x, cursorPoint.y, depth));
    }

    public void ChangeSelectedInputModule(SelectedModule module)
    {
        // Runs before the equality check, so reselecting the current module also makes
        // lastSelectedModule equal to it.
        lastSelectedModule = selectedModule;
        if (selectedModule == module)
        {
            return;
        }

        // Drops held keys and active actions from the previous module so none of them carry over.
        ClearInputs();
        // Arguments are evaluated left to right, so switching from A to B passes (A, B) and stores
        // B.
        onChangedSelectedInputModule.Invoke(selectedModule, selectedModule = module);
    }

    public bool ActiveAction(LevelEditorActionType actionType)
    {
        return activeActionList.Contains(actionType);
    }

    /// <summary>
    /// Uses the dictionary indexer, so an action type without an ActionDefinition throws
    /// KeyNotFoundException.
    /// </summary>
    public Event GetEventWithActionType(LevelEditorActionType actionType)
    {
        return actionDefinitionDictionary[actionType].method;
    }
    
    /// <summary>
    /// Gathers the display text of every binding of the action. Key combinations come first, then
    /// Input Manager combinations, in dictionary enumeration order. The result is empty if the
    /// action is unbound.
    /// </summary>
    public LinkedList<string> Tooltip(LevelEditorActionType actionType)
    {
        LinkedList<string> result = new LinkedList<string>();
        foreach (var item in userActionWithKeyDictionary.Values)
        {
            var current = item;
            if (current.actionType == actionType)
            {
                result.AddLast(current.keyCodeCombination.ToString());
            }
        }

        foreach (var item in userActionWithUnityInputDictionary.Values)
        {
            var current = item;
            if (current.actionType == actionType)
            {
                result.AddLast(current.inputCombination.ToString());
            }
        }

        return result;
    }

    /// <summary>
    /// Gate used for every keyboard, input and auto-repeat activation. Actions not enabled in the
    /// selected module are silently dropped.
    /// </summary>
    public void onEditorActionActivatedEvent(LevelEditorActionType actionType)
    {
        if (EnambleActionTypeInSelectedModule(actionType))
        {
            onEditorActionActivated.Invoke(actionType);
        }
    }

    public void onEditorActionDeactivatedEvent(LevelEditorActionType actionType)
    {
        if (EnambleActionTypeInSelectedModule(actionType))
        {
            onEditorActionDeactivated.Invoke(actionType);
        }
    }

    /// <summary>
    /// Returns true if the action has no module list, or if its list contains the selected module.
    /// An empty list disables the action everywhere.
    /// </summary>
    private bool EnambleActionTypeInSelectedModule(LevelEditorActionType actionType)
    {
        bool result = false;
        if (actionEnableModuleDictionary.ContainsKey(actionType))
        {
            foreach (var item in actionEnableModuleDictionary[actionType])
            {
                if (SelectedModule == item)
                {
                    result = true;
                    break;
                }
            }
        }
        else
        {
            result = true;
        }

        return result;
    }
    
    /// <summary>
    /// Subscribed to ProfileManager.OnProfileChanged, so each profile change rebuilds every lookup.
    /// It also resets pressed keys, active inputs and active actions.
    /// </summary>
    private void PopulateDictionaries(List<UserActionWithKey> keys, List<UserActionWithUnityInput> uinputs)
    {
        this.userActionsWithKeys.Clear();
        for (int i = 0; i < keys.Count; i++)
        {
            // The copy constructor gives each binding its own key list, so later edits to the
            // profile's lists do not alter these.
            this.userActionsWithKeys.Add(new UserActionWithKey(keys[i]));
        }

        this.userActionsWithUnityInputs.Clear();
        for (int i = 0; i < uinputs.Count; i++)
        {
            this.userActionsWithUnityInputs.Add(new UserActionWithUnityInput(uinputs[i]));
        }

        userActionWithKeyDictionary = new Dictionary<KeyCodeCombination, UserActionWithKey>();
        userActionWithUnityInputDictionary = new Dictionary<InputCombination, UserActionWithUnityInput>();
        actionDefinitionDictionary = new Dictionary<LevelEditorActionType, ActionDefinition>();
        actionEnableModuleDictionary = new Dictionary<LevelEditorActionType, List<SelectedModule>>();
        inputDefinitionDictionary = new Dictionary<EditorInputType, EditorInputDefinition>();
        automaticallyPressedDictionary = new Dictionary<LevelEditorActionType, float>();
        activeActionActivatedTimeDictionary = new Dictionary<LevelEditorActionType, float>();
        activeActionList = new List<LevelEditorActionType>();

        listenedKeyCodes = new List<KeyCode>();
        listenedInputTypes = new List<EditorInputType>();

        pressedButtons = new List<KeyCode>();
        activeInputs = new List<EditorInputType>();

        foreach (var item in userActionsWithKeys)
        {
            var current = item;
            // A duplicate combination makes Add throw. The error is logged and the first binding
            // wins, but the duplicate's keys are still added to the polled set below.
            try
            {
                userActionWithKeyDictionary.Add(current.keyCodeCombination, current);
            }
            catch
            {
                Logger.LogError("Ugyanazt a billentyű kombinációt használtad két helyen! (" + current.keyCodeCombination.ToString() + ")");
            }
            // Update polls only keys collected here, so a key appears once even if several
            // bindings share it.
            foreach (var key in current.keyCodeCombination.keyCodes)
            {
                if (!listenedKeyCodes.Contains(key))
                {
                    listenedKeyCodes.Add(key);
                }
            }
        }

        foreach (var item in userActionsWithUnityInputs)
        {
            var current = item;
            try
            {
                userActionWithUnityInputDictionary.Add(current.inputCombination, current);
            }
            catch
            {
                Logger.LogError("Ugyanazt az input kombinációt használtad két helyen!");
            }

            foreach (var inputType in current.inputCombination.inputTypes)
            {
                if (!listenedInputTypes.Contains(inputType))
                {
                    listenedInputTypes.Add(inputType);
                }
            }
        }

        // These Add calls have no catch, so a duplicate action type or input type throws and stops
        // the rebuild at that point.
        foreach (var item in actionDefinitionList)
        {
            var current = item;
            actionDefinitionDictionary.Add(current.actionType, current);
        }
        
        foreach (var item in actionEnableModules)
        {
            var current = item;
            actionEnableModuleDictionary.Add(current.actionType, current.modules);
        }

        foreach (var item in inputDefinitionList)
        {
            var current = item;
            inputDefinitionDictionary.Add(current.inputType, current);
        }

        foreach (var item in automaticallyPressedActionList)
        {
            var current = item;
            automaticallyPressedDictionary.Add(current.actionType, current.updateTime);
        }

    }

    private void Awake()
    {
        instance = this;

        // Subscribing before LoadProfile lets a profile change raised during loading reach
        // PopulateDictionaries.
        ProfileManager.Instance.OnProfileChanged += PopulateDictionaries;

        ProfileManager.Instance.LoadProfile();

        onButtonPressed += OnButtonPressed;
        onButtonReleased += OnButtonReleased;
        onInputeActivated += OnInputeActivated;
        onInputeDeactivated += OnInputeDeactivated;
        // Appended to the public delegates, so this class's bookkeeping runs along with any
        // outside subscribers.
        onEditorActionActivated += OnEditorActionActivated;
        onEditorActionDeactivated += OnEditorActionDeactivated;
    }

    /// <summary>
    /// Records the definition, marks the action active once, invokes its UnityEvent, and starts its
    /// repeat timer if it is auto-pressed. An already running timer is kept, so Update's re-fires
    /// do not reset it here.
    /// </summary>
    private void OnEditorActionActivated(LevelEditorActionType actionType)
    {
        if (actionDefinitionDictionary.ContainsKey(actionType))
        {
            lastActionDefinition = actionDefinitionDictionary[actionType];
        }

        if (!activeActionList.Contains(actionType))
        {
            activeActionList.Add(actionType);
        }

        if (actionDefinitionDictionary.ContainsKey(actionType))
        {
            GetEventWithActionType(actionType).Invoke();
        }

        if (automaticallyPressedDictionary.ContainsKey(actionType))
        {
            if (!activeActionActivatedTimeDictionary.ContainsKey(actionType))
            {
                activeActionActivatedTimeDictionary.Add(actionType, Time.time);
            }
        }
    }

    private void OnEditorActionDeactivated(LevelEditorActionType actionType)
    {
        // List.Remove deletes one occurrence per call, so the loop removes every copy. The
        // dictionary entry is removed at most once.
        while (activeActionList.Remove(actionType)) { }
        while (activeActionActivatedTimeDictionary.Remove(actionType)) { }
    }

    /// <summary>
    /// Starts capture mode with a fresh, empty combination that OnGUI fills.
    /// </summary>
    public void StartKeyAssignment()
    {
        assigningKeys = new KeyCodeCombination();
        assigningKeys.keyCodes = new List<KeyCode>();
        listenEveryKeyAndAssign = true;
    }

    KeyCodeCombination assigningKeys;

    private void OnGUI()
    {
        if (listenEveryKeyAndAssign)
        {
            UnityEngine.Event e = UnityEngine.Event.current;
            if (e != null)
            {
                // Skips Layout passes and non-key events. This log prints the keys captured so far
                // on each key event.
                if (e.keyCode != KeyCode.None && e.rawType != EventType.Layout)
                {
                    string text = string.Join("+", assigningKeys.keyCodes.ConvertAll(c => c.ToString()).ToArray());
                    Logger.Log(text, Color.cyan);
                    if (e.rawType == EventType.KeyDown)
                    {
                        // Keys are stored once each, in the order they go down. Each new key
                        // raises OnKeyChanged.
                        if (!assigningKeys.keyCodes.Contains(e.keyCode))
                        {
                            assigningKeys.keyCodes.Add(e.keyCode);
                            if (OnKeyChanged != null)
                            {
                                OnKeyChanged.Invoke(assigningKeys);
                            }
                        }
                    }
                    else if (e.rawType == EventType.KeyUp)
                    {
                        // Releasing any captured key ends capture. Subscribers receive the full
                        // list before it is emptied.
                        if (assigningKeys.keyCodes.Contains(e.keyCode))
                        {
                            listenEveryKeyAndAssign = false;
                            if (OnKeyAssigned != null)
                            {
                                OnKeyAssigned.Invoke(assigningKeys);
                            }
                            assigningKeys.keyCodes.Clear();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shared reset for module changes and regained focus, so no key or action stays stuck as held.
    /// </summary>
    private void ClearInputs()
    {
        pressedButtons.Clear();
        activeInputs.Clear();
        activeActionList.Clear();
        activeActionActivatedTimeDictionary.Clear();
    }

    private void Update()
    {
        foreach (var item in listenedKeyCodes)
        {
            var key = item;
            // A key reported down and up in the same frame only produces the press, because of the
            // else branch.
            if (Input.GetKeyDown(key))
            {
                onButtonPressed.Invoke(key);
            }
            else if (Input.GetKeyUp(key))
            {
                onButtonReleased.Invoke(key);
            }
        }

        foreach (var item in listenedInputTypes)
        {
            var key = item;
            if (inputDefinitionDictionary.ContainsKey(key))
            {
                // The definition's id names a Unity Input Manager button or axis.
                switch (inputDefinitionDictionary[key].inputMode)
                {
                    case EditorInputMode.Button:
                        if (Input.GetButtonDown(inputDefinitionDictionary[key].id))
                        {
                            onInputeActivated.Invoke(key);
                        }
                        else if (Input.GetButtonUp(inputDefinitionDictionary[key].id))
                        {
                            onInputeDeactivated.Invoke(key);
                        }
                        break;
                    // Axis modes fire an activation and an immediate deactivation on every frame
                    // the axis stays past zero, producing one pulse per frame.
                    case EditorInputMode.AxisIsGreaterThanZero:
                        if (Input.GetAxis(inputDefinitionDictionary[key].id) > 0)
                        {
                            onInputeActivated.Invoke(key);
                            onInputeDeactivated.Invoke(key);
                        }
                        break;
                    case EditorInputMode.AxisIsLessThanZero:
                        if (Input.GetAxis(inputDefinitionDictionary[key].id) < 0)
                        {
                            onInputeActivated.Invoke(key);
                            onInputeDeactivated.Invoke(key);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        // Due actions are collected first, because writing to the timer dictionary while
        // enumerating it would throw.
        List<LevelEditorActionType> toEnable = new List<LevelEditorActionType>();
        foreach (var item in activeActionActivatedTimeDictionary)
        {
            var key = item;
            // Example: updateTime 0.2 with the last firing at 1.0 re-fires on the first frame
            // after 1.2, then restarts timing from that frame.
            if (key.Value + automaticallyPressedDictionary[key.Key] < Time.time)
            {
                toEnable.Add(key.Key);
            }
        }

        foreach (var item in toEnable)
        {
            activeActionActivatedTimeDictionary[item] = Time.time;
            onEditorActionActivatedEvent(item);
        }
    }

    /// <summary>
    /// Appends the key and looks up the whole held sequence. Pressing LeftControl then C matches
    /// [LeftControl, C] but not [C, LeftControl].
    /// </summary>
    private void OnButtonPressed(KeyCode keyCode)
    {
        pressedButtons.Add(keyCode);
        // Wraps the live pressedButtons list without copying. It is used only for this lookup.
        KeyCodeCombination combination = new KeyCodeCombination(pressedButtons);
        if (userActionWithKeyDictionary.ContainsKey(combination))
        {
            onEditorActionActivatedEvent(userActionWithKeyDictionary[combination].actionType);
            try
            {
                // Fires for every matched binding, even when the module gate blocked the plain
                // activation above. Subscriber exceptions are logged and do not stop input
                // handling.
                onEditorActionActivatedWithOtherdata.Invoke(userActionWithKeyDictionary[combination].actionType, userActionWithKeyDictionary[combination].otherData);
            }
            catch (System.Exception e)
            {
                Logger.Log(e);
            }
        }
    }

    private void OnButtonReleased(KeyCode keyCode)
    {
        while (pressedButtons.Remove(keyCode)) ;
        // If more than three keys are still recorded after the removal, the list is treated as
        // stale and emptied.
        if (pressedButtons.Count > 3)
        {
            pressedButtons.Clear();
        }

        // Deactivates only the first active action that has a binding containing the released key.
        foreach (var item in activeActionList)
        {
            var action = item;
            foreach (var Item in userActionWithKeyDictionary)
            {
                var key = Item;
                if (key.Value.actionType == action)
                {
                    if (key.Key.keyCodes.Contains(keyCode))
                    {
                        onEditorActionDeactivatedEvent(action);
                        // Returning right away is required: the deactivation removes the action
                        // from activeActionList, and continuing this foreach over the changed list
                        // would throw.
                        return;
                    }
                }
            }
        }

        // Fallback when no binding matched. Before any defined action has run, this uses the
        // default action type of an empty ActionDefinition.
        onEditorActionDeactivatedEvent(lastActionDefinition.actionType);
    }

    /// <summary>
    /// Mirrors OnButtonPressed for Input Manager inputs. Matching is order-sensitive here too.
    /// </summary>
    private void OnInputeActivated(EditorInputType inputType)
    {
        activeInputs.Add(inputType);
        InputCombination combination = new InputCombination(activeInputs);
        if (userActionWithUnityInputDictionary.ContainsKey(combination))
        {
            onEditorActionActivatedEvent(userActionWithUnityInputDictionary[combination].actionType);
        }
    }

    /// <summary>
    /// Mirrors OnButtonReleased, including the more-than-three clear, the early return and the
    /// fallback.
    /// </summary>
    private void OnInputeDeactivated(EditorInputType inputType)
    {
        while (activeInputs.Remove(inputType)) ;
        if (activeInputs.Count > 3)
        {
            activeInputs.Clear();
        }

        foreach (var item in activeActionList)
        {
            var action = item;
            foreach (var Item in userActionWithUnityInputDictionary)
            {
                var key = Item;
                if (key.Value.actionType == action)
                {
                    if (key.Key.inputTypes.Contains(inputType))
                    {
                        onEditorActionDeactivatedEvent(action);
                        return;
                    }
                }
            }
        }

        onEditorActionDeactivatedEvent(lastActionDefinition.actionType);
    }

    /// <summary>
    /// Keys released while the window was unfocused never produce KeyUp, so state is reset when
    /// focus returns.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            ClearInputs();
        }
    }

    [System.Serializable]
    public struct UserActionWithKey
    {
        public LevelEditorActionType actionType;
        public KeyCodeCombination keyCodeCombination;
        [Tooltip("optional")]
        public string otherData;

        /// <summary>
        /// Copies the key list so this binding can be changed without affecting the source binding.
        /// </summary>
        public UserActionWithKey(UserActionWithKey other)
        {
            actionType = other.actionType;
            keyCodeCombination = new KeyCodeCombination(new List<KeyCode>(other.keyCodeCombination.keyCodes));
            otherData = other.otherData;
        }
    }

    [System.Serializable]
    public struct UserActionWithUnityInput
    {
        public LevelEditorActionType actionType;
        public InputCombination inputCombination;
        [Tooltip("optional")]
        public string otherData;

        public UserActionWithUnityInput(UserActionWithUnityInput other)
        {
            actionType = other.actionType;
            inputCombination = new InputCombination(new List<EditorInputType>(other.inputCombination.inputTypes));
            otherData = other.otherData;
        }
    }

    [System.Serializable]
    public struct KeyCodeCombination
    {
        public List<KeyCode> keyCodes;

        public KeyCodeCombination(List<KeyCode> keyCodes)
        {
            this.keyCodes = keyCodes;
        }

        /// <summary>
        /// Compares element by element in order. obj must be a KeyCodeCombination, because the cast
        /// is unchecked.
        /// </summary>
        public override bool Equals(object obj)
        {
            KeyCodeCombination kcmb = (KeyCodeCombination)obj;

            if (keyCodes.Count != kcmb.keyCodes.Count)
            {
                return false;
            }

            for (int i = 0; i < kcmb.keyCodes.Count; i++)
            {
                if (keyCodes[i] != kcmb.keyCodes[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Alternating signed sum of key values times powers of 600. Codes 10 then 20 give 10 -
        /// 20*600 = -11990. Like Equals, it depends on order.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            for (int i = 0; i < keyCodes.Count; i++)
            {
                if (i % 2 == 0)
                {
                    hash += ((int)keyCodes[i]) * (int)Mathf.Pow(600, i);
                }
                else
                {
                    hash -= ((int)keyCodes[i]) * (int)Mathf.Pow(600, i);
                }
            }
            return hash;
        }

        /// <summary>
        /// Joins the key names with "+", for example LeftControl+C.
        /// </summary>
        public override string ToString()
        {
            return string.Join("+", keyCodes.ConvertAll(c => c.ToString()).ToArray()); ;
        }
    }

    [System.Serializable]
    public struct InputCombination
    {
        public List<EditorInputType> inputTypes;

        public InputCombination(List<EditorInputType> inputTypes)
        {
            this.inputTypes = inputTypes;
        }

        public override bool Equals(object obj)
        {
            InputCombination kcmb = (InputCombination)obj;

            if (inputTypes.Count != kcmb.inputTypes.Count)
            {
                return false;
            }

            for (int i = 0; i < kcmb.inputTypes.Count; i++)
            {
                if (inputTypes[i] != kcmb.inputTypes[i])
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            for (int i = 0; i < inputTypes.Count; i++)
            {
                if (i % 2 == 0)
                {
                    hash += ((int)inputTypes[i]) * (int)Mathf.Pow(600, i);
                }
                else
                {
                    hash -= ((int)inputTypes[i]) * (int)Mathf.Pow(600, i);
                }
            }
            return hash;
        }

        /// <summary>
        /// Joins the input names with " + ", adding a separator before every item except the first.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(string.Empty);
            foreach (var item in inputTypes)
            {
                var current = item;
                sb.Append((sb.ToString() != string.Empty ? " + " : string.Empty) + current.ToString());
            }
            return sb.ToString();
        }
    }

    [System.Serializable]
    public struct AutomaticallyPressedAction
    {
        public LevelEditorActionType actionType;
        public float updateTime;

        public AutomaticallyPressedAction(LevelEditorActionType actionType, float updateTime)
        {
            this.actionType = actionType;
            this.updateTime = updateTime;
        }

        /// <summary>
        /// Hashes by action type only. Equals is not overridden.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)actionType;
        }
    }

    /// <summary>
    /// Concrete UnityEvent type for the per-action callbacks stored in ActionDefinition.method.
    /// </summary>
    [System.Serializable]
    public class Event : UnityEvent
    {
    }

    [System.Serializable]
    public struct ActionDefinition
    {
        public LevelEditorActionType actionType;
        public LevelEditorInputManager.Event method;
    }

    [System.Serializable]
    public struct ActionEnableModules
    {
        public LevelEditorActionType actionType;
        public List<SelectedModule> modules;
    }

    [System.Serializable]
    public struct EditorInputDefinition
    {
        public EditorInputType inputType;
        public EditorInputMode inputMode;
        /// <summary>
        /// Button or axis name passed to Input.GetButtonDown, GetButtonUp or GetAxis, depending on
        /// inputMode.
        /// </summary>
        public string id;
    }
}
