/*
 * Serves as the hub of a character. On first access it finds and caches sibling or child
 * components (limbs, movement, animations, combat and others) through GetComponentInChildren. It
 * also tracks the root's velocity, optionally renames the object in Awake, broadcasts messages
 * down the hierarchy and filters log output by debugLevel. Each cached getter searches again while
 * its field is still null, so a component that is absent costs a search on every access.
 */
using UnityEngine;

public class Character: MonoBehaviour {
    public const string PLAYERCHARACTER_TAG = "PlayerCharacter";
    public bool rename = false;
    public string namePrefix = string.Empty;

    /// <summary>
    /// Each Log method tests the levels by name rather than comparing their numbers.
    /// </summary>
    public enum DebugLevel {
        NONE = 0, //no messages
        ERRORS = 1, //only display errors
        WARINGS = 2, //display errors and warnings
        ALL = 3 //display everything possible
    }
    
    public DebugLevel debugLevel = DebugLevel.ALL;
    private Transform _trans = null;
    private LimbLookup _limbs = null;
    private CharacterMovementRMC _movement = null;
    private CharacterController _controller = null;
    private AnimationProperties _properties = null;
    private CharacterAnimationSets _animations = null;
    private CharacterGroundedChecker _ground = null;
    private CharacterCombatController _combat = null;
    private Combatant _combatant = null;
    private CharacterEvents _events = null;
    /// <summary>
    /// Created in Awake, so velocity may only be read after Awake has run.
    /// </summary>
    private VelocityTracker velocityTracker = null;
    
    public Transform rootTransform {
        get {
            if (_trans == null) {
                _trans = transform;
            }
            return _trans;
        }
    }

    public LimbLookup limbs {
        get {
            if (_limbs == null) {
                _limbs = GetComponentInChildren<LimbLookup>();
            }
            return _limbs;
        }
    }
    
    public CharacterMovementRMC movement {
        get {
            if (_movement == null) {
                _movement = GetComponentInChildren<CharacterMovementRMC>();
            }
            return _movement;
        }
    }
    
    public CharacterController controller {
        get {
            if (_controller == null) {
                _controller = GetComponentInChildren<CharacterController>();
            }
            return _controller;
        }
    }
    
    public AnimationProperties properties {
        get {
            if (_properties == null) {
                _properties = GetComponentInChildren<AnimationProperties>();
            }
            return _properties;
        }
    }
    
    public CharacterAnimationSets animations {
        get {
            if (_animations == null) {
                _animations = GetComponentInChildren<CharacterAnimationSets>();
            }
            return _animations;
        }
    }

    public CharacterGroundedChecker ground {
        get {
            if (_ground == null) {
                _ground = GetComponentInChildren<CharacterGroundedChecker>();
            }
            return _ground;
        }
    }
    
    public CharacterCombatController combat {
        get {
            if (_combat == null) {
                _combat = GetComponentInChildren<CharacterCombatController>();
            }
            return _combat;
        }
    }
    
    public Combatant combatant {
        get {
            if (_combatant == null) {
                _combatant = GetComponentInChildren<Combatant>();
            }
            return _combatant;
        }
    }
    
    public CharacterEvents events {
        get {
            if (_events == null) {
                _events = GetComponentInChildren<CharacterEvents>();
            }
            return _events;
        }
    }
    
    public Vector3 velocity {
        get {
            return velocityTracker.velocity;
        }
    }

    private void Awake() {
        velocityTracker = new VelocityTracker(rootTransform, true);

        if (rename) {
            // The new name is namePrefix followed by whatever EnemyNames.GiveName returns for this
            // object.
            name = namePrefix + EnemyNames.GiveName(gameObject);
        }
    }
    
    public void Broadcast(string message) {
        Broadcast(message, null);
    }

    public void Broadcast(string message, object arg) {
        // Unity's null check on gameObject skips the broadcast once the object has been destroyed.
        if (gameObject) {
            // BroadcastMessage reaches this object and all its children; DontRequireReceiver keeps
            // Unity from reporting an error when nothing handles the message.
            gameObject.BroadcastMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Log the specified message with debugLevel ALL.
    /// 
    /// Unity's default normal log.
    /// </summary>
    /// <param name="message">Message.</param>
    public void Log(object message) {
        Log(message, gameObject);
    }
    
    public void Log(object message, UnityEngine.Object context) {
        // Plain messages appear only at ALL.
        if (debugLevel == DebugLevel.ALL) {
            Debug.Log(message, context);
        }
    }
    
    /// <summary>
    /// Log the specified message with debug level WARINGS.
    /// 
    /// Unity's default warning log.
    /// </summary>
    /// <param name="message">Message.</param>
    public void LogWarning(object message) {
        LogWarning(message, gameObject);
    }

    public void LogWarning(object message, UnityEngine.Object context) {
        // Warnings appear at ALL and WARINGS, but not at ERRORS or NONE.
        if (debugLevel == DebugLevel.ALL || debugLevel == DebugLevel.WARINGS) {
            Debug.LogWarning(message, context);
        }
    }
    
    /// <summary>
    /// Log the specified message with debug level ERRORS.
    /// 
    /// Unity's default error log.
    /// </summary>
    /// <param name="message">Message.</param>
    public void LogError(object message) {
        LogError(message, gameObject);
    }
    
    public void LogError(object message, UnityEngine.Object context) {
        // Errors appear at every level except NONE.
        if (debugLevel == DebugLevel.ALL || debugLevel == DebugLevel.WARINGS || debugLevel == DebugLevel.ERRORS) {
            Debug.LogError(message, context);
        }
    }
}
